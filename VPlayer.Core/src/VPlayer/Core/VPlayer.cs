/*
 * Wraps a native uniffi player, exposing loading, transport, settings, subtitles and media
 * extraction as .NET methods and events. Native callbacks arrive through a Listener that holds the
 * wrapper weakly and forwards each event through Publish, which posts to the captured
 * synchronization context and drops callbacks once disposed. A revision counter is bumped on each
 * load, and its value tags that opening. First-frame notices, device-loss errors and subtitle
 * reads from a replaced media are checked against it and ignored. Loads are serialized by a
 * one-slot semaphore, and native PlayerException values are rethrown as PlaybackException carrying
 * only the exception type name.
 */
namespace VPlayer.Core;

public sealed class VPlayer : IDisposable
{
	private readonly uniffi.player.Player player;
	/// <summary>
	/// Null when no context is passed and SynchronizationContext.Current is null (the ! only
	/// silences the warning); Publish then runs handlers inline on the calling native thread.
	/// </summary>
	private readonly System.Threading.SynchronizationContext callbacks;
	/// <summary>
	/// One slot, so at most one LoadCoreAsync body runs at a time; it is released in that method's
	/// finally.
	/// </summary>
	private readonly SemaphoreSlim loadGate = new(1);
	/// <summary>
	/// 0 while alive, 1 after Dispose; set with Interlocked.Exchange and read with Volatile.Read by
	/// Detach and Publish.
	/// </summary>
	private int disposed;
	/// <summary>
	/// Incremented once per load, and the new value becomes that load's presentation tag; it starts
	/// at 0, so the first load gets tag 1.
	/// </summary>
	private long revision;
	/// <summary>
	/// Tag of the load still waiting for its first frame, or 0 when none is pending;
	/// CancelPendingLoad reads it.
	/// </summary>
	private long openingRevision;

	public VPlayer(PlayerConfiguration? configuration = null, System.Threading.SynchronizationContext? callbackContext = null)
	{
		var settings = configuration ?? new PlayerConfiguration();
		callbacks = callbackContext ?? System.Threading.SynchronizationContext.Current!;
		// The cache directory and byte budget come from the settings; the other numbers are passed
		// as fixed values.
		player = new uniffi.player.Player(new uniffi.player.PlayerConfig(
			64, new uniffi.player.CacheConfig(settings.CacheDirectory, settings.CacheBytes, 67108864, 1048576, 2)),
			new Listener(this));
	}

	public event Action<PlaybackState>? StateChanged;
	public event Action<long>? PositionChanged;
	public event Action<long>? SeekCompleted;
	public event Action<Exception>? PlaybackFailed;
	public event Action<CustomShaderFailure>? CustomShaderFailed;
	public event Action<MediaInfo>? MediaInfoReady;
	public event Action<IReadOnlyList<TrackInfo>>? TracksChanged;
	public event Action<ulong>? MediaLoadStarted;
	public event Action<ulong>? FirstFramePresented;
	public event Action? Ended;
	internal event Func<ulong, bool>? RecoverDisplayDevice;

	/// <summary>
	/// The counter is reinterpreted as ulong inside unchecked, so a value past long.MaxValue wraps
	/// instead of throwing.
	/// </summary>
	public ulong MediaRevision => unchecked((ulong)Interlocked.Read(ref revision));

	public PlaybackPosition Position
	{
		get
		{
			// Every field comes from one Snapshot call rather than separate native queries.
			var value = player.Snapshot();
			return new PlaybackPosition(MapState(value.state), value.positionMs, value.durationMs, value.seeking, value.buffering);
		}
	}

	public PlaybackStats Stats
	{
		get
		{
			// Enhancement stays null when the native block is absent; the enum fields are plain
			// numeric casts with no range check.
			var value = player.Stats();
			var activity = value.enhancement;
			return new PlaybackStats(
				value.decodeMode, value.videoCodec, value.audioCodec, value.width, value.height, value.fps,
				value.renderedFrames, value.droppedFrames, value.avSyncMs, value.colorOutput, value.dolbyVision)
			{
				ColorMatrix = value.colorMatrix,
				ColorPrimaries = value.colorPrimaries,
				ColorRange = value.colorRange,
				TransferFunction = value.transferFunction,
				BitDepth = value.bitDepth,
				EdrHeadroom = value.edrHeadroom,
				ActiveQuality = (QualityPreset)value.activeQualityPreset,
				SkippedPresentTicks = value.skippedPresentTicks,
				Enhancement = activity is null ? null : new EnhancementActivity(
					(UpscalerPreset)activity.requestedUpscaler,
					(UpscalerPreset)activity.effectiveUpscaler,
					activity.upscalerBypassedNoScale,
					activity.upscalerBypassedRatio,
					activity.upscalerDowngraded,
					activity.animeRestore,
					activity.animeRestoreBypassedHdr,
					activity.sharpenStrength,
					activity.clarityStrength,
					activity.debandActive,
					(DebandMode)activity.debandMode,
					activity.chromaActive,
					activity.chromaBypassedFormat,
					activity.failedHooks)
			};
		}
	}

	public static string NativeVersion => uniffi.player.PlayerMethods.CoreVersions().crateVersion;

	internal string ExportDiagnostics() => player.ExportDiagnosticsJson();

	public Task LoadAsync(MediaSource source, LoadOptions? options = null, CancellationToken cancellationToken = default)
		=> LoadCoreAsync(source, options, null, cancellationToken);

	/// <summary>
	/// A null refresh clears any native refresh provider. The delegate runs inside the load task
	/// after the new tag is taken.
	/// </summary>
	internal Task LoadWithNativeRefreshAsync(MediaSource source, LoadOptions? options, uniffi.player.NativeUrlRefresh? refresh, CancellationToken cancellationToken)
		=> LoadCoreAsync(source, options, () =>
		{
			if (refresh is null) player.SetUrlRefreshProvider(null);
			else uniffi.player.PlayerMethods.SetNativeUrlRefresh(player, refresh);
		}, cancellationToken);

	private async Task LoadCoreAsync(MediaSource source, LoadOptions? options, Action? beforeLoad, CancellationToken cancellationToken)
	{
		// The wait sits before the try, so a cancelled wait throws without releasing a slot it
		// never took.
		await loadGate.WaitAsync(cancellationToken).ConfigureAwait(false);
		try
		{
			// An explicit AudioTrack wins. Otherwise an AudioStream index becomes a preference
			// that sets only the stream field, and with neither the preference is null.
			var selected = options?.AudioTrack?.ToNative() ?? (options?.AudioStream is { } stream
				? new uniffi.player.TrackPreference(null, "", null, stream)
				: null);
			// If the token is already cancelled when the task is scheduled, the delegate never
			// runs and the revision is not incremented.
			await Task.Run(() =>
			{
				// For example, revision 4 becomes tag 5; openingRevision is set to 5 and
				// MediaLoadStarted(5) is posted before the native load begins.
				var tag = unchecked((ulong)Interlocked.Increment(ref revision));
				Interlocked.Exchange(ref openingRevision, unchecked((long)tag));
				Publish(() => MediaLoadStarted?.Invoke(tag));
				try
				{
					beforeLoad?.Invoke();
					player.LoadWithPresentationTag(source.ToNative(), new uniffi.player.LoadOptions(
						options?.PositionMs ?? 0,
						selected,
						options?.SubtitleTrack?.ToNative()), tag);
					// Cancellation during the blocking load only asks native to cancel this tag;
					// the task itself still completes without an exception.
					if (cancellationToken.IsCancellationRequested) CancelOpening(tag);
				}
				catch
				{
					// Clears the pending opening only if it still holds this tag, then rethrows
					// the original error.
					FinishOpening(tag);
					throw;
				}
			}, cancellationToken).ConfigureAwait(false);
		}
		catch (uniffi.player.PlayerException error)
		{
			// Only PlayerException is translated; cancellation and other exceptions propagate
			// unchanged.
			throw new PlaybackException(error.GetType().Name);
		}
		finally
		{
			loadGate.Release();
		}
	}

	/// <summary>
	/// A null provider clears the native provider; otherwise it is wrapped in the Refresh adapter.
	/// </summary>
	public void SetUrlRefreshProvider(IUrlRefreshProvider? provider) => player.SetUrlRefreshProvider(provider is null ? null : new Refresh(provider));

	public void Play() => player.Play();
	public void Pause() => player.Pause();
	public void Stop()
	{
		// Clearing first means a later CancelPendingLoad has no stopped opening to target.
		Interlocked.Exchange(ref openingRevision, 0);
		player.Stop();
	}

	public void CancelPendingLoad()
	{
		// For example, 5 sends CancelWindowsLoad(5), while 0 means nothing is pending and no
		// native call is made.
		var opening = unchecked((ulong)Interlocked.Read(ref openingRevision));
		if (opening != 0) CancelOpening(opening);
	}

	private void CancelOpening(ulong tag) => player.CancelWindowsLoad(tag);
	/// <summary>
	/// CompareExchange resets to 0 only when the slot still equals tag, so a late first frame for
	/// tag 5 cannot clear a newer pending tag 6.
	/// </summary>
	private void FinishOpening(ulong tag) => Interlocked.CompareExchange(ref openingRevision, 0, unchecked((long)tag));

	/// <summary>
	/// Every SeekMode other than Fast maps to native Exact.
	/// </summary>
	public void Seek(long positionMs, SeekMode mode = SeekMode.Exact)
		=> player.Seek(positionMs, mode == SeekMode.Fast ? uniffi.player.SeekMode.Fast : uniffi.player.SeekMode.Exact);

	public void SetVolume(float gain) => player.SetVolume(gain);
	public void SetMuted(bool muted) => player.SetMuted(muted);

	public void SetAudioSettings(AudioSettings value)
		=> player.SetAudioParams(new uniffi.player.AudioParams(value.Volume, value.Muted, value.DelayMs, value.DrcEnabled));

	public void SetSubtitleSettings(SubtitleSettings value)
		=> player.SetSubtitleParams(new uniffi.player.SubtitleParams(value.DelayMs, value.Scale, value.VerticalPosition,
			value.OverrideAssStyle, value.HdrReferenceWhiteNits, value.SecondaryDelayMs, value.SecondaryScale,
			value.SecondaryVerticalPosition));

	/// <summary>
	/// Undefined upscaler or deband values fall back to the native default, and only the first 16
	/// custom shaders are sent. Sharpen and clarity map NaN or infinity to 0 and clamp finite
	/// values, so 1.7 becomes 1. The remaining enum casts are unchecked.
	/// </summary>
	public void SetVideoSettings(VideoRenderSettings value)
		=> player.SetVideoParams(new uniffi.player.VideoParams(
			value.HardwareDecode, (uniffi.player.QualityPreset)value.Quality,
			(uniffi.player.ToneMappingMode)value.ToneMapping, (uniffi.player.ColorManagementMode)value.ColorManagement,
			value.Deinterlace, value.Brightness, value.Contrast, value.Saturation, value.Gamma, value.Hue,
			(uniffi.player.AspectMode)value.Aspect, Enum.IsDefined(value.UpscalerPreset) ? (uniffi.player.UpscalerPreset)value.UpscalerPreset : default,
			Enum.IsDefined(value.DebandMode) ? (uniffi.player.DebandMode)value.DebandMode : default,
			value.CustomShaders.Take(16).Select(shader => new uniffi.player.CustomShaderSource(shader.Id, shader.FileName, shader.Source, shader.Enabled)).ToArray(),
			value.RotationDegrees, value.MirrorHorizontal, value.MirrorVertical,
			float.IsFinite(value.SharpenStrength) ? Math.Clamp(value.SharpenStrength, 0, 1) : 0,
			float.IsFinite(value.ClarityStrength) ? Math.Clamp(value.ClarityStrength, 0, 1) : 0,
			value.ChromaEnhance,
			NormalizeCompareSplit(value.CompareSplit)));

	public void SetCompareSplit(float? split)
		=> player.SetCompareSplit(NormalizeCompareSplit(split));

	/// <summary>
	/// Null, NaN and infinity all give null. Finite values clamp to 0.05..0.95, so 0 becomes 0.05
	/// and 0.5 stays 0.5.
	/// </summary>
	private static float? NormalizeCompareSplit(float? split) => split is { } value && float.IsFinite(value)
		? Math.Clamp(value, 0.05f, 0.95f)
		: null;

	public async Task<EncodedImage> ThumbnailAsync(long positionMs, uint maxWidth, CancellationToken cancellationToken = default)
	{
		// The job is disposed when the method returns, after the awaited extraction has finished.
		using var job = new uniffi.player.ThumbnailExtraction();
		return await PreviewAsync(() => job.Extract(player, positionMs, maxWidth), job.Cancel, cancellationToken).ConfigureAwait(false);
	}

	public async Task<EncodedImage> CaptureCoverAsync(uint maxWidth, CancellationToken cancellationToken = default)
	{
		using var job = new uniffi.player.CoverExtraction();
		return await PreviewAsync(() => job.Capture(player, maxWidth), job.Cancel, cancellationToken).ConfigureAwait(false);
	}

	/// <summary>
	/// Static, so no player is needed; it extracts from a file path with an optional cache
	/// directory.
	/// </summary>
	public static async Task<EncodedImage> ExtractCoverAsync(
		string path,
		uint maxWidth,
		string? cacheDirectory = null,
		CancellationToken cancellationToken = default)
	{
		using var job = new uniffi.player.CoverExtraction();
		return await PreviewAsync(() => job.Extract(path, maxWidth, cacheDirectory), job.Cancel, cancellationToken).ConfigureAwait(false);
	}

	/// <summary>
	/// The registration calls the native job's Cancel so a blocking extraction can return early.
	/// After the result arrives the token is checked again, so a late cancellation discards it. A
	/// PlayerException raised while cancelled becomes OperationCanceledException, and any other
	/// becomes PlaybackException.
	/// </summary>
	private static async Task<EncodedImage> PreviewAsync(Func<uniffi.player.EncodedImage> extract, Action cancel, CancellationToken token)
	{
		using var registration = token.Register(cancel);
		try
		{
			var result = await Task.Run(extract, token).ConfigureAwait(false);
			token.ThrowIfCancellationRequested();
			return new EncodedImage(result.width, result.height, result.pngBytes);
		}
		catch (uniffi.player.PlayerException) when (token.IsCancellationRequested)
		{
			throw new OperationCanceledException(token);
		}
		catch (uniffi.player.PlayerException error)
		{
			throw new PlaybackException(error.GetType().Name);
		}
	}

	/// <summary>
	/// The token only keeps the task from starting; once Screenshot is running there is no native
	/// cancel.
	/// </summary>
	public Task<EncodedImage> ScreenshotAsync(bool includeSubtitles = true, CancellationToken cancellationToken = default)
		=> Task.Run(() =>
		{
			try
			{
				var result = player.Screenshot(new uniffi.player.ScreenshotOptions(includeSubtitles));
				return new EncodedImage(result.width, result.height, result.pngBytes);
			}
			catch (uniffi.player.PlayerException error)
			{
				throw new PlaybackException(error.GetType().Name);
			}
		}, cancellationToken);

	public Task<OnlineSubtitleMedia> CaptureOnlineSubtitleMediaAsync(CancellationToken token = default)
	{
		// The revision is captured before the work starts. If a load moves it from 3 to 4
		// meanwhile, the captured native object is disposed and cancellation is thrown instead.
		var version = MediaRevision;
		return Task.Run(() =>
		{
			try
			{
				var value = uniffi.player.OnlineSubtitleMedia.Capture(player);
				if (version == MediaRevision && !token.IsCancellationRequested) return new OnlineSubtitleMedia(value);
				value.Dispose();
				throw new OperationCanceledException(token);
			}
			catch (uniffi.player.PlayerException error)
			{
				// While cancelled, the PlayerException surfaces as OperationCanceledException
				// rather than PlaybackException.
				token.ThrowIfCancellationRequested();
				throw new PlaybackException(error.GetType().Name);
			}
		}, token);
	}

	public Task<long> AttachSubtitleAsync(MediaSource source, bool select = true, CancellationToken cancellationToken = default)
		=> Task.Run(() =>
		{
			try
			{
				// Returns the native track id. Selection happens only when select is true and runs
				// after the add succeeds.
				var track = player.AddExternalSubtitle(source.ToNative());
				if (select) player.SelectTrack(uniffi.player.TrackKind.Subtitle, track);
				return track;
			}
			catch (uniffi.player.PlayerException error)
			{
				throw new PlaybackException(error.GetType().Name);
			}
		}, cancellationToken);

	public void SelectSubtitle(long? trackId) => player.SelectTrack(uniffi.player.TrackKind.Subtitle, trackId);
	public void SelectTrack(TrackKind kind, long? id) => player.SelectTrack((uniffi.player.TrackKind)kind, id);
	public long? SecondarySubtitleId => player.Snapshot().secondarySubtitleId;
	public void SelectSecondarySubtitle(long? id) => player.SelectSecondarySubtitle(id);
	public void SetSpeed(double speed) => player.SetSpeed(speed);
	public void FrameStep(bool forward) => player.FrameStep(forward);
	public void SetAbLoop(long? startMs, long? endMs) => player.SetAbLoop(startMs, endMs);
	public void SeekChapter(long id) => player.SeekChapter(id);
	public SubtitleTrack CreateDynamicSubtitleTrack(string name, string? language = null)
		=> new(player.CreateDynamicSubtitleTrack(name, language), name);

	public void UpsertSubtitleCue(SubtitleTrack track, SubtitleCue cue)
		=> player.UpsertSubtitleCue(track.Id, new uniffi.player.SubtitleCue(
			cue.Id, cue.StartMs, cue.EndMs, cue.Text, cue.TranslatedText, cue.IsFinal));

	/// <summary>
	/// The cues are materialized into one array and sent in a single native call.
	/// </summary>
	public void UpsertSubtitleCues(SubtitleTrack track, IEnumerable<SubtitleCue> cues)
		=> player.UpsertSubtitleCues(track.Id, cues.Select(cue => new uniffi.player.SubtitleCue(
			cue.Id, cue.StartMs, cue.EndMs, cue.Text, cue.TranslatedText, cue.IsFinal)).ToArray());

	public void SetSubtitleDisplayMode(SubtitleTrack track, SubtitleDisplayMode mode)
		=> player.SetSubtitleDisplayMode(track.Id, (uniffi.player.SubtitleDisplayMode)mode);

	public void ClearDynamicSubtitleTrack(SubtitleTrack track) => player.ClearDynamicSubtitleTrack(track.Id);

	public async Task<IReadOnlyList<SubtitleCue>> ReadTextSubtitlesAsync(
		long trackId,
		long? startMs = null,
		long? endMs = null,
		CancellationToken cancellationToken = default)
	{
		using var job = new uniffi.player.TextSubtitleExtraction();
		// Cancelling the token calls the native job's Cancel so Read can return early.
		using var registration = cancellationToken.Register(job.Cancel);
		var revision = MediaRevision;
		try
		{
			var result = await Task.Run(() => job.Read(player, trackId, startMs, endMs), cancellationToken).ConfigureAwait(false);
			cancellationToken.ThrowIfCancellationRequested();
			// A track id is meaningful only for one opened media revision.
			if (revision != MediaRevision) throw new OperationCanceledException("Media changed");
			return result.Select(cue => new SubtitleCue(cue.id, cue.startMs, cue.endMs, cue.text, cue.translatedText, cue.isFinal)).ToArray();
		}
		catch (uniffi.player.PlayerException error)
		{
			// A native error seen after cancellation surfaces as OperationCanceledException.
			cancellationToken.ThrowIfCancellationRequested();
			throw new PlaybackException(error.GetType().Name);
		}
	}

	public async Task<AudioWindow> ExtractAudioAsync(long startMs, long durationMs, CancellationToken cancellationToken = default)
	{
		using var job = new uniffi.player.AudioExtraction();
		// Same cancellation pattern as PreviewAsync: the token cancels the native job, and the
		// result is checked again after it returns.
		using var registration = cancellationToken.Register(job.Cancel);
		try
		{
			var chunk = await Task.Run(() => job.Extract(player, startMs, durationMs), cancellationToken).ConfigureAwait(false);
			cancellationToken.ThrowIfCancellationRequested();
			return new AudioWindow(chunk.startMs, chunk.endMs, chunk.sampleRate, chunk.channels, chunk.samples);
		}
		catch (uniffi.player.PlayerException) when (cancellationToken.IsCancellationRequested)
		{
			throw new OperationCanceledException(cancellationToken);
		}
		catch (uniffi.player.PlayerException error)
		{
			throw new PlaybackException(error.GetType().Name);
		}
	}

	/// <summary>
	/// The window handle crosses as ulong, and the native return value is narrowed back to nint.
	/// </summary>
	internal nint Attach(nint hwnd, uint width, uint height, double scale, bool composition)
		=> (nint)player.AttachWindowsSurface((ulong)hwnd, width, height, scale, composition);

	internal void Resize(uint width, uint height, double scale) => player.Resize(width, height, scale);
	internal void RefreshDisplay(nint hwnd) => player.RefreshWindowsDisplay((ulong)hwnd, true);
	internal void Detach()
	{
		// After Dispose the native player has already been detached and disposed, so this is
		// skipped.
		if (Volatile.Read(ref disposed) == 0) player.DetachLayer();
	}

	public void UpdateDisplayEnvironment(DisplayEnvironment display)
		=> player.UpdateDisplayEnvironment(new uniffi.player.DisplayEnvironment(
			display.EdrHeadroom, display.MaxEdrHeadroom, display.RefreshRateHz, display.IccProfile, display.SupportsDisplayP3));

	public void SetAudioEqualizer(AudioEqualizerSettings settings)
	{
		// Settings are normalized before their values reach native code.
		var value = settings.Normalized();
		player.SetAudioEqualizer(new uniffi.player.AudioEqualizerSettings(
			value.Enabled, value.BandsDb, value.DialogueBoost));
	}

	public void Dispose()
	{
		// Exchange makes Dispose idempotent, because only the first caller sees 0. The layer is
		// detached before the native player is disposed.
		if (Interlocked.Exchange(ref disposed, 1) != 0) return;
		player.DetachLayer();
		player.Dispose();
	}

	private void Publish(Action action)
	{
		// Checks disposal when the handler actually runs, so callbacks posted before Dispose but
		// run after it are dropped. Handler exceptions are traced by type name and never rethrown.
		void Run()
		{
			if (Volatile.Read(ref disposed) != 0) return;
			try { action(); }
			catch (Exception error) { System.Diagnostics.Trace.TraceError("Playback callback failed: {0}", error.GetType().Name); }
		}
		if (callbacks is not null)
			callbacks.Post(_ => Run(), null);
		else Run();
	}

	/// <summary>
	/// Any native state not listed maps to Error.
	/// </summary>
	private static PlaybackState MapState(uniffi.player.PlaybackState state) => state switch
	{
		uniffi.player.PlaybackState.Idle => PlaybackState.Idle,
		uniffi.player.PlaybackState.Loading => PlaybackState.Loading,
		uniffi.player.PlaybackState.Ready => PlaybackState.Ready,
		uniffi.player.PlaybackState.Playing => PlaybackState.Playing,
		uniffi.player.PlaybackState.Buffering => PlaybackState.Buffering,
		uniffi.player.PlaybackState.Paused => PlaybackState.Paused,
		uniffi.player.PlaybackState.Ended => PlaybackState.Ended,
		_ => PlaybackState.Error
	};

	private void DeliverError(uniffi.player.PlayerException error)
	{
		// Device-loss render errors carry text shaped like "DXGI device lost:7:...". When 7 equals
		// MediaRevision, a warning is traced and recovery is offered. An unparsable or stale
		// revision returns silently, and a recovery handler returning true suppresses
		// PlaybackFailed.
		if (error is uniffi.player.PlayerException.Render { v1: var detail } && detail.StartsWith("DXGI device lost:", StringComparison.Ordinal))
		{
			var remainder = detail.AsSpan("DXGI device lost:".Length);
			var separator = remainder.IndexOf(':');
			if (separator < 0 || !ulong.TryParse(remainder[..separator], out var lostRevision) || lostRevision != MediaRevision) return;
			System.Diagnostics.Trace.TraceWarning("{0}", detail);
			if (RecoverDisplayDevice?.Invoke(lostRevision) == true) return;
		}
		PlaybackFailed?.Invoke(new PlaybackException(error.GetType().Name));
	}

	internal void NotifyDisplayRecoveryFailed(ulong revision)
	{
		// Raised only if no newer load has replaced the revision that failed recovery.
		if (MediaRevision == revision) Publish(() => PlaybackFailed?.Invoke(new PlaybackException("Render")));
	}

	/// <summary>
	/// Holds the owner weakly so the native side keeping the listener does not keep the wrapper
	/// alive; events after collection are dropped.
	/// </summary>
	private sealed class Listener(VPlayer owner) : uniffi.player.PlayerListener
	{
		private readonly WeakReference<VPlayer> reference = new(owner);
		public void OnEvent(uniffi.player.PlayerEvent value)
		{
			if (!reference.TryGetTarget(out var player)) return;
			switch (value)
			{
				case uniffi.player.PlayerEvent.StateChanged state: player.Publish(() => player.StateChanged?.Invoke(MapState(state.state))); break;
				case uniffi.player.PlayerEvent.SeekCompleted seek: player.Publish(() => player.SeekCompleted?.Invoke(seek.positionMs)); break;
				case uniffi.player.PlayerEvent.Error error: player.Publish(() => player.DeliverError(error.error)); break;
				case uniffi.player.PlayerEvent.MediaInfoReady info: player.Publish(() => player.MediaInfoReady?.Invoke(MediaInfo.FromNative(info.info))); break;
				case uniffi.player.PlayerEvent.TracksChanged tracks: player.Publish(() => player.TracksChanged?.Invoke(tracks.tracks.Select(TrackInfo.FromNative).ToArray())); break;
				case uniffi.player.PlayerEvent.EndOfFile: player.Publish(() => player.Ended?.Invoke()); break;
				// FinishOpening runs at once on the native thread, outside Publish, so the pending
				// tag clears even when the posted callback is later dropped.
				case uniffi.player.PlayerEvent.FirstFramePresented first:
					// Accept it only while that same media revision is still current.
					player.FinishOpening(first.tag);
					player.Publish(() => { if (first.tag == player.MediaRevision) player.FirstFramePresented?.Invoke(first.tag); });
					break;
				case uniffi.player.PlayerEvent.CustomShaderFailed shader:
					// Only the Parse kind maps to Compilation, and every other kind is reported as
					// Runtime.
					var kind = shader.kind == uniffi.player.CustomShaderFailureKind.Parse
						? CustomShaderFailureKind.Compilation
						: CustomShaderFailureKind.Runtime;
					player.Publish(() => player.CustomShaderFailed?.Invoke(new CustomShaderFailure(shader.id, shader.fileName, kind, shader.signature)));
					break;
			}
		}

		public void OnPosition(long positionMs)
		{
			// Position ticks go through Publish like the other events, so they also stop after
			// disposal.
			if (reference.TryGetTarget(out var player)) player.Publish(() => player.PositionChanged?.Invoke(positionMs));
		}
	}

	private sealed class Refresh(IUrlRefreshProvider provider) : uniffi.player.UrlRefreshProvider
	{
		private readonly IUrlRefreshProvider provider = provider;

		public uniffi.player.MediaSource? RefreshUrl(string cacheKey, string expiredUri, string reason)
		{
			// Any exception from the provider becomes null, so provider failures never cross into
			// native code.
			try
			{
				return provider.RefreshUrl(cacheKey, expiredUri, reason)?.ToNative();
			}
			catch
			{
				return null;
			}
		}
	}
}
