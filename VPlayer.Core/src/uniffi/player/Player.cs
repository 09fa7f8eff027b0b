/*
 * Wraps a native player object held as a raw pointer and forwards each public method to a matching
 * native function. Every call goes through CallWithPointer, which raises a shared call counter,
 * hands the native function a pointer obtained from the clone function, and lowers the counter
 * afterwards. Arguments are converted with the FfiConverter Lower methods and results with Lift.
 * The counter starts at 1 for the owning reference, and Destroy removes that reference exactly
 * once. Whichever decrement brings the counter to zero calls the native free function, so a
 * Destroy that lands during a call leaves the free to that call.
 */
namespace uniffi.player;

using System;
using System.Threading;

/// <summary>
/// Implements IPlayer purely by delegation: the only state held on this side is the pointer and the
/// two counters that govern its lifetime.
/// </summary>
internal class Player : IPlayer, IDisposable
{
    /// <summary>
    /// Native handle for the player, read by CloneRustArcPtr on every call and passed to the free
    /// function once the counter reaches zero. IncrementCallCounter refuses to start new calls at
    /// zero, which keeps this handle from being used after it is freed.
    /// </summary>
    protected IntPtr pointer;
    /// <summary>
    /// 0 while alive and 1 after the first Destroy. Only Interlocked.CompareExchange writes it, so
    /// concurrent Destroy, Dispose and finalizer runs agree on a single winner.
    /// </summary>
    private int _wasDestroyed = 0;
    /// <summary>
    /// Holds 1 for the owning reference plus one for each call in progress. For example, idle is 1
    /// and a running call makes it 2. Destroy during that call drops it to 1 without freeing, and
    /// the call's finally then drops it to 0, which frees the pointer.
    /// </summary>
    private long _callCounter = 1;

    /// <summary>
    /// Takes over the given pointer: this instance frees it once its counter reaches zero, so the
    /// caller must not free it separately.
    /// </summary>
    public Player(IntPtr pointer)
    {
        this.pointer = pointer;
    }

    /// <summary>
    /// The listener goes to native code as a handle; the native side calls it back on its own
    /// threads until it frees that handle.
    /// </summary>
    public Player(PlayerConfig config, PlayerListener listener) :
        this(_UniffiHelpers.RustCallWithError(FfiConverterTypePlayerError.INSTANCE, (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_player_fn_constructor_player_new(FfiConverterTypePlayerConfig.INSTANCE.Lower(config), FfiConverterTypePlayerListener.INSTANCE.Lower(listener), ref _status)))
    {
    }

    /// <summary>
    /// Runs only when Dispose was never called, because Dispose suppresses finalization. If Destroy
    /// already ran, its guard turns this call into a no-op.
    /// </summary>
    ~Player()
    {
        Destroy();
    }

    /// <summary>
    /// Passes the stored pointer to the native free function through RustCall, like every other
    /// native call here. It is reached only when the counter falls to zero, from either Destroy or
    /// DecrementCallCounter.
    /// </summary>
    protected void FreeRustArcPtr()
    {
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
        {
            _UniFFILib.uniffi_player_fn_free_player(this.pointer, ref status);
        });
    }

    /// <summary>
    /// Asks the native side for another pointer to the same player through the clone function.
    /// CallWithPointer passes this returned pointer, not the stored field, to each method function.
    /// </summary>
    protected IntPtr CloneRustArcPtr()
    {
        return _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
        {
            return _UniFFILib.uniffi_player_fn_clone_player(this.pointer, ref status);
        });
    }

    /// <summary>
    /// Removes the owning reference. If no call is running, the pointer is freed at once; otherwise
    /// the last call to finish frees it.
    /// </summary>
    public void Destroy()
    {
        // Only allow a single call to this method.
        if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0)
        {
            // This decrement matches the initial count of 1 given at creation time,
            // and only runs once due to the CompareExchange guard above.
            if (Interlocked.Decrement(ref _callCounter) == 0)
            {
                FreeRustArcPtr();
            }
        }
    }

    public void Dispose()
    {
        this.Destroy();
        // Comes after Destroy so that an explicitly disposed object skips the finalizer, whose
        // Destroy would do nothing anyway.
        GC.SuppressFinalize(this);
    }

    private void IncrementCallCounter()
    {
        // Must atomically check both _wasDestroyed AND increment the counter together.
        // The Destroy() method decrements _callCounter before checking it, so we must
        // ensure it hasn't reached zero. Otherwise Destroy() might free the pointer
        // between when we check _wasDestroyed and when we increment _callCounter.
        long current;
        do
        {
            current = Interlocked.Read(ref _callCounter);
            if (current == 0)
            {
                // Zero means Destroy already removed the owning reference while no call was
                // running, so the pointer has been freed or is being freed.
                throw new ObjectDisposedException($"'{GetType().Name}' object has already been destroyed");
            }
            if (current == long.MaxValue)
            {
                // Refusing at long.MaxValue keeps current + 1 from wrapping to a negative count,
                // which would break the zero test that decides when to free.
                throw new OverflowException($"'{GetType().Name}' call counter would overflow");
            }
            // Try to atomically increment from 'current' to 'current + 1'.
            // If another thread changed _callCounter between our read and this operation,
            // CompareExchange fails and we retry the whole loop.
        } while (Interlocked.CompareExchange(ref _callCounter, current + 1, current) != current);
    }

    /// <summary>
    /// Pairs with IncrementCallCounter. If Destroy ran while this call was in flight, this
    /// decrement is the one that reaches zero and frees the pointer.
    /// </summary>
    private void DecrementCallCounter()
    {
        if (Interlocked.Decrement(ref _callCounter) == 0)
        {
            FreeRustArcPtr();
        }
    }

    /// <summary>
    /// Raises the counter before requesting the clone, so the stored pointer cannot be freed
    /// between the clone and the native call. The finally lowers it even when the action throws,
    /// for example when a native error is raised as an exception.
    /// </summary>
    internal void CallWithPointer(Action<IntPtr> action)
    {
        IncrementCallCounter();
        try
        {
            // The clone is requested inside try, so the counter is still lowered if
            // CloneRustArcPtr itself fails.
            action(CloneRustArcPtr());
        }
        finally
        {
            DecrementCallCounter();
        }
    }

    /// <summary>
    /// Same sequence as the void overload. Because Lift runs inside func, the result is fully
    /// converted while the counter still keeps the pointer alive.
    /// </summary>
    internal T CallWithPointer<T>(Func<IntPtr, T> func)
    {
        IncrementCallCounter();
        try
        {
            return func(CloneRustArcPtr());
        }
        finally
        {
            DecrementCallCounter();
        }
    }
    /// <summary>
    /// Every method from here on follows one pattern: arguments are lowered, the native method
    /// function gets the cloned pointer, and any result is lifted back. Methods using
    /// RustCallWithError pass FfiConverterTypePlayerError so a native PlayerError can reach the
    /// caller, while those using RustCall pass no error converter. Here the native Int64 result is
    /// lifted to a long.
    /// </summary>
    public long AddExternalSubtitle(MediaSource source) =>
        CallWithPointer(thisPtr => FfiConverterInt64.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
        FfiConverterTypePlayerError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_add_external_subtitle(thisPtr,
        FfiConverterTypeMediaSource.INSTANCE.Lower(source), ref _status))));
    /// <summary>
    /// layerPtr is a raw address carried as a ulong. It and width, height and scale reach native
    /// code as given, with no checks on this side.
    /// </summary>
    public void AttachLayer(ulong layerPtr, uint width, uint height, double scale) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_attach_layer(thisPtr,
        FfiConverterUInt64.INSTANCE.Lower(layerPtr),
        FfiConverterUInt32.INSTANCE.Lower(width),
        FfiConverterUInt32.INSTANCE.Lower(height),
        FfiConverterDouble.INSTANCE.Lower(scale), ref _status)));
    /// <summary>
    /// Unlike AttachLayer, this uses the error-reporting variant and returns the native UInt64
    /// result lifted to a ulong.
    /// </summary>
    public ulong AttachWindowsSurface(ulong hwnd, uint width, uint height, double scale, bool composition) =>
        CallWithPointer(thisPtr => FfiConverterUInt64.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
        FfiConverterTypePlayerError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_attach_windows_surface(thisPtr,
        FfiConverterUInt64.INSTANCE.Lower(hwnd),
        FfiConverterUInt32.INSTANCE.Lower(width),
        FfiConverterUInt32.INSTANCE.Lower(height),
        FfiConverterDouble.INSTANCE.Lower(scale),
        FfiConverterBoolean.INSTANCE.Lower(composition), ref _status))));
    /// <summary>
    /// Returns a PlaybackTeardown value lifted from the native result; it goes through plain
    /// RustCall, so no PlayerError converter is involved.
    /// </summary>
    public PlaybackTeardown BeginDetachLayer() =>
        CallWithPointer(thisPtr => FfiConverterTypePlaybackTeardown.INSTANCE.Lift(_UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_begin_detach_layer(thisPtr, ref _status))));
    /// <summary>
    /// Same shape as BeginDetachLayer, calling the native stop-begin function instead.
    /// </summary>
    public PlaybackTeardown BeginStop() =>
        CallWithPointer(thisPtr => FfiConverterTypePlaybackTeardown.INSTANCE.Lift(_UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_begin_stop(thisPtr, ref _status))));
    public void CancelWindowsLoad(ulong tag) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_cancel_windows_load(thisPtr,
        FfiConverterUInt64.INSTANCE.Lower(tag), ref _status)));
    public void ClearDynamicSubtitleTrack(long trackId) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_clear_dynamic_subtitle_track(thisPtr,
        FfiConverterInt64.INSTANCE.Lower(trackId), ref _status)));
    /// <summary>
    /// Among the no-result methods, this one passes the PlayerError converter, so a native failure
    /// here can reach the caller as a PlayerError.
    /// </summary>
    public void ClearThumbnailCache() =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypePlayerError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_clear_thumbnail_cache(thisPtr, ref _status)));
    /// <summary>
    /// A null language is lowered by FfiConverterOptionalString as an absent value rather than
    /// rejected. The returned native Int64 is lifted to a long.
    /// </summary>
    public long CreateDynamicSubtitleTrack(string label, string? language) =>
        CallWithPointer(thisPtr => FfiConverterInt64.INSTANCE.Lift(_UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_create_dynamic_subtitle_track(thisPtr,
        FfiConverterString.INSTANCE.Lower(label),
        FfiConverterOptionalString.INSTANCE.Lower(language), ref _status))));
    public void DetachLayer() =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_detach_layer(thisPtr, ref _status)));
    /// <summary>
    /// Lifts a structured DiagnosticsReport through plain RustCall, whereas ExportDiagnosticsJson
    /// below uses the error-reporting variant and lifts a string.
    /// </summary>
    public DiagnosticsReport ExportDiagnostics() =>
        CallWithPointer(thisPtr => FfiConverterTypeDiagnosticsReport.INSTANCE.Lift(_UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_export_diagnostics(thisPtr, ref _status))));
    public string ExportDiagnosticsJson() =>
        CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
        FfiConverterTypePlayerError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_export_diagnostics_json(thisPtr, ref _status))));
    /// <summary>
    /// Both times are lowered as Int64 with no sign or range check here, and any rejection comes
    /// back through the PlayerError path.
    /// </summary>
    public ExtractedAudioChunk ExtractAudioWindow(long startMs, long durationMs) =>
        CallWithPointer(thisPtr => FfiConverterTypeExtractedAudioChunk.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
        FfiConverterTypePlayerError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_extract_audio_window(thisPtr,
    FfiConverterInt64.INSTANCE.Lower(startMs),
        FfiConverterInt64.INSTANCE.Lower(durationMs), ref _status))));
    public void FrameStep(bool forward) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_frame_step(thisPtr,
        FfiConverterBoolean.INSTANCE.Lower(forward), ref _status)));
    /// <summary>
    /// All four load methods use RustCallWithError, so a load failure reported by native code
    /// reaches the caller rather than being dropped.
    /// </summary>
    public void Load(MediaSource source) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypePlayerError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_load(thisPtr,
        FfiConverterTypeMediaSource.INSTANCE.Lower(source), ref _status)));
    /// <summary>
    /// A null cacheKey becomes an absent optional string, while hint is lowered as a plain string.
    /// </summary>
    public void LoadCustom(CustomDataSource source, string hint, string? cacheKey) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypePlayerError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_load_custom(thisPtr,
        FfiConverterTypeCustomDataSource.INSTANCE.Lower(source),
        FfiConverterString.INSTANCE.Lower(hint),
        FfiConverterOptionalString.INSTANCE.Lower(cacheKey), ref _status)));
    public void LoadWithOptions(MediaSource source, LoadOptions options) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypePlayerError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_load_with_options(thisPtr,
    FfiConverterTypeMediaSource.INSTANCE.Lower(source),
        FfiConverterTypeLoadOptions.INSTANCE.Lower(options), ref _status)));
    /// <summary>
    /// Lowers the same arguments as LoadWithOptions plus a ulong tag, which is passed through
    /// UInt64 unchanged.
    /// </summary>
    public void LoadWithPresentationTag(MediaSource source, LoadOptions options, ulong tag) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypePlayerError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_load_with_presentation_tag(thisPtr,
        FfiConverterTypeMediaSource.INSTANCE.Lower(source),
        FfiConverterTypeLoadOptions.INSTANCE.Lower(options),
        FfiConverterUInt64.INSTANCE.Lower(tag), ref _status)));
    public void Pause() =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_pause(thisPtr, ref _status)));
    public void Play() =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_play(thisPtr, ref _status)));
    /// <summary>
    /// hwnd is carried as a ulong, and readIcc goes over as a lowered boolean.
    /// </summary>
    public void RefreshWindowsDisplay(ulong hwnd, bool readIcc) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_refresh_windows_display(thisPtr,
        FfiConverterUInt64.INSTANCE.Lower(hwnd),
        FfiConverterBoolean.INSTANCE.Lower(readIcc), ref _status)));
    public void ReportThermalHint(ThermalHint hint, bool lowPowerMode) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_report_thermal_hint(thisPtr,
        FfiConverterTypeThermalHint.INSTANCE.Lower(hint),
        FfiConverterBoolean.INSTANCE.Lower(lowPowerMode), ref _status)));
    /// <summary>
    /// The sizes go over as UInt32 and the scale as a double, with no validation on this side.
    /// </summary>
    public void Resize(uint width, uint height, double scale) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_resize(thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(width),
        FfiConverterUInt32.INSTANCE.Lower(height),
        FfiConverterDouble.INSTANCE.Lower(scale), ref _status)));

    /// <summary>
    /// Lifts an EncodedImage from the native result; failures come back through the PlayerError
    /// converter.
    /// </summary>
    public EncodedImage Screenshot(ScreenshotOptions opts) =>
        CallWithPointer(thisPtr => FfiConverterTypeEncodedImage.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
        FfiConverterTypePlayerError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_screenshot(thisPtr,
        FfiConverterTypeScreenshotOptions.INSTANCE.Lower(opts), ref _status))));
    /// <summary>
    /// targetMs is lowered as Int64 and mode through the SeekMode converter, with no clamping here.
    /// </summary>
    public void Seek(long targetMs, SeekMode mode) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_seek(thisPtr,
        FfiConverterInt64.INSTANCE.Lower(targetMs),
        FfiConverterTypeSeekMode.INSTANCE.Lower(mode), ref _status)));
    public void SeekChapter(long chapterId) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_seek_chapter(thisPtr,
    FfiConverterInt64.INSTANCE.Lower(chapterId), ref _status)));
    /// <summary>
    /// A null id is lowered by FfiConverterOptionalInt64 as an absent value, so null is a valid
    /// argument rather than an error.
    /// </summary>
    public void SelectSecondarySubtitle(long? id) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_select_secondary_subtitle(thisPtr,
        FfiConverterOptionalInt64.INSTANCE.Lower(id), ref _status)));
    /// <summary>
    /// The kind is lowered through its enum converter, and a null id becomes an absent optional as
    /// in SelectSecondarySubtitle.
    /// </summary>
    public void SelectTrack(TrackKind kind, long? id) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_select_track(thisPtr,
        FfiConverterTypeTrackKind.INSTANCE.Lower(kind),
        FfiConverterOptionalInt64.INSTANCE.Lower(id), ref _status)));
    /// <summary>
    /// Each end is an independent optional, so either one, both or neither can be null when
    /// lowered.
    /// </summary>
    public void SetAbLoop(long? aMs, long? bMs) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_set_ab_loop(thisPtr,
        FfiConverterOptionalInt64.INSTANCE.Lower(aMs),
        FfiConverterOptionalInt64.INSTANCE.Lower(bMs), ref _status)));
    public void SetAudioEqualizer(AudioEqualizerSettings settings) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_set_audio_equalizer(thisPtr,
        FfiConverterTypeAudioEqualizerSettings.INSTANCE.Lower(settings), ref _status)));
    public void SetAudioParams(AudioParams @params) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_set_audio_params(thisPtr,
        FfiConverterTypeAudioParams.INSTANCE.Lower(@params), ref _status)));
    /// <summary>
    /// A null split is lowered as an absent optional float.
    /// </summary>
    public void SetCompareSplit(float? split) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_set_compare_split(thisPtr,
        FfiConverterOptionalFloat.INSTANCE.Lower(split), ref _status)));
    public void SetMuted(bool muted) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_set_muted(thisPtr,
        FfiConverterBoolean.INSTANCE.Lower(muted), ref _status)));
    public void SetSpeed(double speed) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_set_speed(thisPtr,
        FfiConverterDouble.INSTANCE.Lower(speed), ref _status)));
    public void SetSubtitleDisplayMode(long trackId, SubtitleDisplayMode mode) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_set_subtitle_display_mode(thisPtr,
        FfiConverterInt64.INSTANCE.Lower(trackId),
        FfiConverterTypeSubtitleDisplayMode.INSTANCE.Lower(mode), ref _status)));
    public void SetSubtitleParams(SubtitleParams @params) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_set_subtitle_params(thisPtr,
        FfiConverterTypeSubtitleParams.INSTANCE.Lower(@params), ref _status)));
    /// <summary>
    /// A null provider is accepted and lowered as an absent optional by
    /// FfiConverterOptionalTypeUrlRefreshProvider.
    /// </summary>
    public void SetUrlRefreshProvider(UrlRefreshProvider? provider) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_set_url_refresh_provider(thisPtr,
        FfiConverterOptionalTypeUrlRefreshProvider.INSTANCE.Lower(provider), ref _status)));
    public void SetVideoParams(VideoParams @params) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_set_video_params(thisPtr,
        FfiConverterTypeVideoParams.INSTANCE.Lower(@params), ref _status)));
    /// <summary>
    /// volume is lowered as a float with no range check here.
    /// </summary>
    public void SetVolume(float volume) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_set_volume(thisPtr,
        FfiConverterFloat.INSTANCE.Lower(volume), ref _status)));
    /// <summary>
    /// Snapshot and Stats each lift a structured value from a plain RustCall, with no PlayerError
    /// path.
    /// </summary>
    public PlayerSnapshot Snapshot() =>
        CallWithPointer(thisPtr => FfiConverterTypePlayerSnapshot.INSTANCE.Lift(_UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_snapshot(thisPtr, ref _status))));
    public PlaybackStats Stats() =>
        CallWithPointer(thisPtr => FfiConverterTypePlaybackStats.INSTANCE.Lift(_UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_stats(thisPtr, ref _status))));
    public void Stop() =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_stop(thisPtr, ref _status)));
    /// <summary>
    /// Like Screenshot, this lifts an EncodedImage and reports failures through PlayerError, with
    /// positionMs lowered as Int64 and maxWidth as UInt32.
    /// </summary>
    public EncodedImage Thumbnail(long positionMs, uint maxWidth) =>
        CallWithPointer(thisPtr => FfiConverterTypeEncodedImage.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
        FfiConverterTypePlayerError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_thumbnail(thisPtr,
    FfiConverterInt64.INSTANCE.Lower(positionMs),
        FfiConverterUInt32.INSTANCE.Lower(maxWidth), ref _status))));
    public void UpdateDisplayEnvironment(DisplayEnvironment environment) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_update_display_environment(thisPtr,
        FfiConverterTypeDisplayEnvironment.INSTANCE.Lower(environment), ref _status)));
    /// <summary>
    /// Sends one cue per native call, lowered through the SubtitleCue converter.
    /// </summary>
    public void UpsertSubtitleCue(long trackId, SubtitleCue cue) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_upsert_subtitle_cue(thisPtr,
        FfiConverterInt64.INSTANCE.Lower(trackId),
        FfiConverterTypeSubtitleCue.INSTANCE.Lower(cue), ref _status)));
    /// <summary>
    /// Lowers the whole array in one pass through the sequence converter, so the cues cross in a
    /// single native call instead of one call per cue.
    /// </summary>
    public void UpsertSubtitleCues(long trackId, SubtitleCue[] cues) =>
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_player_upsert_subtitle_cues(thisPtr,
        FfiConverterInt64.INSTANCE.Lower(trackId),
        FfiConverterSequenceTypeSubtitleCue.INSTANCE.Lower(cues), ref _status)));
}
