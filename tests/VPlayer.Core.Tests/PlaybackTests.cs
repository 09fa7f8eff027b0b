/*
 * Drives a VPlayer through loading, transport, track selection and settings using generated WAV
 * and Y4M media. It checks the order of reported events through EventLog, the Position and Stats
 * snapshots, and the JSON from ExportDiagnostics. A second class checks VPlayerSwapChainSurface
 * against a fake composition view that records swap chains and raises resize and display-change
 * events on demand.
 */
using System.Text.Json;

namespace VPlayer.Core.Tests;

public sealed class PlaybackTests : IDisposable
{
    private readonly TestMedia media = new();
    private readonly VPlayer player = new();
    private readonly EventLog log;

    public PlaybackTests() => log = new EventLog(player);

    public void Dispose()
    {
        player.Dispose();
        media.Dispose();
    }

    /// <summary>
    /// Parses a new diagnostics snapshot on every call, so values reflect the latest settings.
    /// </summary>
    private JsonElement Diagnostics() => JsonDocument.Parse(player.ExportDiagnostics()).RootElement;

    [Fact]
    public void NativeVersion_ComesFromTheLoadedLibrary()
    {
        // Three dot-separated numbers.
        Assert.Matches(@"^\d+\.\d+\.\d+$", VPlayer.NativeVersion);
    }

    [Fact]
    public async Task LoadAsync_Wav_ReportsInfoTracksAndFirstFrameInOrder()
    {
        // A 3 s WAV with chapter 7 at 1000 ms and chapter 9 at 2000 ms; each chapter ends where
        // the next begins, and the last ends at the duration.
        var path = media.Wav("song.wav", 3000, (7, 1000, "Verse"), (9, 2000, "Chorus"));

        await player.LoadAsync(new MediaSource(path));

        // MediaRevision tags the load events, tying them to this load.
        var tag = player.MediaRevision;
        // Load start, the Loading state, info, tracks and the first frame all come before Playing,
        // in exactly this order.
        Assert.Equal(
            [$"MediaLoadStarted:{tag}", "State:Loading", "MediaInfoReady", "TracksChanged", $"FirstFrame:{tag}", "State:Playing"],
            log.Until("State:Playing"));
        Assert.Equal(3000, log.Info!.DurationMs);
        Assert.Equal(
            [new ChapterInfo(7, "Verse", 1000, 2000), new ChapterInfo(9, "Chorus", 2000, 3000)],
            log.Info.Chapters);
        var track = Assert.Single(log.Tracks);
        Assert.Equal((TrackKind.Audio, "pcm_s16le", true), (track.Kind, track.Codec, track.Selected));
        Assert.Equal(PlaybackState.Playing, player.Position.State);
    }

    [Fact]
    public async Task LoadAsync_Y4mFileUri_StartsAtTheRequestedPosition()
    {
        var path = media.Y4m("clip one.y4m", 32, 16, 50);

        // A file URI with an escaped space is accepted, and playback starts at 1200 ms.
        await player.LoadAsync(new MediaSource(new Uri(path).AbsoluteUri), new LoadOptions(PositionMs: 1200));
        log.Until("State:Playing");

        var position = player.Position;
        // 50 frames at the 25 fps reported below give 2000 ms.
        Assert.Equal(2000, position.DurationMs);
        Assert.InRange(position.PositionMs, 1200, 1900);
        var stats = player.Stats;
        // The clip has no audio, so the audio codec is empty.
        Assert.Equal((32u, 16u, 25.0, "rawvideo", ""), (stats.Width, stats.Height, stats.Fps, stats.VideoCodec, stats.AudioCodec));
        Assert.Equal(TrackKind.Video, Assert.Single(log.Tracks).Kind);
    }

    [Fact]
    public async Task LoadAsync_MissingOrUnreadableFile_FailsWithTheNativeKindAndReportsIt()
    {
        // A missing file moves the player to Error and reports Failed:Source, while a file holding
        // text instead of media fails with Format.
        var missing = await Assert.ThrowsAsync<PlaybackException>(() => player.LoadAsync(new MediaSource(Path.Combine(media.Folder, "none.wav"))));
        Assert.Equal([$"MediaLoadStarted:{player.MediaRevision}", "State:Error", "Failed:Source"], log.Until("Failed:Source"));
        var unreadable = await Assert.ThrowsAsync<PlaybackException>(() => player.LoadAsync(new MediaSource(media.File("notes.wav", "not media"u8.ToArray()))));
        log.Until("Failed:Format");

        Assert.Equal(("Source", "Format"), (missing.Message, unreadable.Message));
        Assert.Equal(PlaybackState.Error, player.Position.State);
    }

    [Fact]
    public async Task CancelPendingLoad_BeforeTheFirstFrame_LeavesThePlayerIdle()
    {
        await player.LoadAsync(new MediaSource(media.Wav("a.wav", 1000)));
        // Cancelling right after LoadAsync returns stops the load before its first frame.
        player.CancelPendingLoad();

        Assert.DoesNotContain($"FirstFrame:{player.MediaRevision}", log.Until("State:Idle"));
        // The pause checks that the player stays Idle and does not resume late.
        Thread.Sleep(200);
        Assert.Equal(PlaybackState.Idle, player.Position.State);
        // The duration is cleared as well.
        Assert.Null(player.Position.DurationMs);
    }

    [Fact]
    public async Task Transport_PausePlaySeekSpeedFrameStepStop()
    {
        await player.LoadAsync(new MediaSource(media.Y4m("v.y4m", 8, 8, 100)));
        log.Until("State:Playing");

        player.Pause();
        log.Until("State:Paused");
        // An exact seek keeps 1013 ms, while SeekMode.Fast lands on 1000 ms.
        player.Seek(1013);
        log.Until("Seek:1013");
        player.Seek(1013, SeekMode.Fast);
        log.Until("Seek:1000");
        // At 25 fps one frame lasts 40 ms, so stepping goes 1000 → 1040 → 1000.
        player.FrameStep(true);
        log.Until("Seek:1040");
        player.FrameStep(false);
        log.Until("Seek:1000");
        Assert.Equal((PlaybackState.Paused, 1000L), (player.Position.State, player.Position.PositionMs));

        // At speed 4, about 250 ms of wall time moves playback roughly 1000 ms on from 1000 ms;
        // the range allows for start-up and timing slack.
        player.SetSpeed(4);
        player.Play();
        log.Until("State:Playing");
        Thread.Sleep(250);
        Assert.InRange(player.Position.PositionMs, 1700, 3000);

        // Stop returns the player to Idle at position 0.
        player.Stop();
        log.Until("State:Idle");
        Assert.Equal(0, player.Position.PositionMs);
    }

    [Fact]
    public async Task Playing_ReportsPositionsAndEndsAtTheEnd()
    {
        // Starting at 100 ms in a 400 ms file, playback runs on to Ended.
        await player.LoadAsync(new MediaSource(media.Wav("short.wav", 400)), new LoadOptions(PositionMs: 100));

        Assert.Contains("Ended", log.Until("State:Ended"));
        Assert.NotEmpty(log.Positions);
        // Reported positions never go backwards.
        Assert.True(log.Positions.SequenceEqual(log.Positions.Order()));
        // The final position equals the duration.
        Assert.Equal((PlaybackState.Ended, 400L), (player.Position.State, player.Position.PositionMs));

        // Play after Ended starts over near the beginning.
        player.Play();
        log.Until("State:Playing");
        Assert.InRange(player.Position.PositionMs, 0, 200);
    }

    [Fact]
    public async Task AbLoopAndSeekChapter_StayWithinTheMedia()
    {
        await player.LoadAsync(new MediaSource(media.Wav("loop.wav", 10_000, (3, 4000, "Bridge"))));
        log.Until("State:Playing");

        // Chapter 3 seeks to its 4000 ms start.
        player.SeekChapter(3);
        log.Until("Seek:4000");
        // Chapter 99 does not exist and must not move playback out of the loop checked below.
        player.SeekChapter(99);
        // At speed 2, 700 ms covers about 1400 ms of media, more than the 300 ms loop, so playback
        // must wrap from 4300 back to 4000.
        player.SetAbLoop(4000, 4300);
        player.SetSpeed(2);
        Thread.Sleep(700);

        Assert.InRange(player.Position.PositionMs, 4000, 4300);
        // No report may go past 4400 ms.
        Assert.DoesNotContain(log.Positions, p => p > 4400);
    }

    [Fact]
    public async Task TrackSelection_FollowsTheMediaTracks()
    {
        var path = media.Wav("episode.wav", 2000);
        // The same-named .srt is found as an external, unselected subtitle labelled with its file
        // name.
        File.WriteAllText(Path.ChangeExtension(path, ".srt"), "1\n00:00:00,500 --> 00:00:01,000\nHello\n");
        await player.LoadAsync(new MediaSource(path));
        log.Until("TracksChanged");
        var subtitle = Assert.Single(log.Tracks, t => t.Kind == TrackKind.Subtitle);
        Assert.Equal((TrackSource.ExternalFile, "episode.srt", false), (subtitle.Source, subtitle.Label, subtitle.Selected));

        player.SelectSubtitle(subtitle.Id);
        log.Until("TracksChanged");
        Assert.True(log.Tracks.Single(t => t.Id == subtitle.Id).Selected);
        // Null deselects the audio track.
        player.SelectTrack(TrackKind.Audio, null);
        log.Until("TracksChanged");
        Assert.False(log.Tracks.Single(t => t.Kind == TrackKind.Audio).Selected);

        player.SelectSecondarySubtitle(subtitle.Id);
        Assert.Equal(subtitle.Id, player.SecondarySubtitleId);
        // An unknown id leaves the secondary subtitle as it was, and null clears it.
        player.SelectSecondarySubtitle(12345);
        Assert.Equal(subtitle.Id, player.SecondarySubtitleId);
        player.SelectSecondarySubtitle(null);
        Assert.Null(player.SecondarySubtitleId);
    }

    [Fact]
    public async Task Settings_AreReportedBackByStatsAndDiagnostics()
    {
        await player.LoadAsync(new MediaSource(media.Y4m("s.y4m", 8, 8, 10)));
        // SetAudioSettings comes after SetVolume and SetMuted, and diagnostics show its volume of
        // 0.5 and muted false, so the later call wins.
        player.SetVolume(0.25f);
        player.SetMuted(true);
        player.SetAudioSettings(new AudioSettings(0.5f, false, 120, true));
        player.SetSubtitleSettings(new SubtitleSettings(DelayMs: -300, Scale: 1.5f));
        // The gains 40 and NaN come back as 12 and 0, and the three given bands are padded with
        // zeros to ten.
        player.SetAudioEqualizer(new AudioEqualizerSettings(true, [3f, 40f, float.NaN], false));
        player.UpdateDisplayEnvironment(new DisplayEnvironment(2.5, 4, 120, null, true));
        player.SetVideoSettings(new VideoRenderSettings(Quality: QualityPreset.HighQuality)
        {
            UpscalerPreset = UpscalerPreset.AnimeUltra,
            DebandMode = DebandMode.Medium,
            SharpenStrength = 0.5f,
            CustomShaders = [new CustomShaderSettings(5, "ok.glsl", "//!HOOK MAIN\n"), new CustomShaderSettings(6, "bad.glsl", "void main(){}")],
        });
        player.SetCompareSplit(0.3f);

        // Only ok.glsl carries a //!HOOK MAIN line; the test waits for the compilation failure of
        // shader 6 and then expects one failed hook in Stats.
        log.Until("ShaderFailed:6:Compilation");
        var stats = player.Stats;
        Assert.Equal((QualityPreset.HighQuality, 2.5, 120.0), (stats.ActiveQuality, stats.EdrHeadroom, stats.AvSyncMs));
        var enhancement = stats.Enhancement!;
        // The requested upscaler is kept while the effective one is Off, with the no-scale bypass
        // flag set for this 8×8 clip.
        Assert.Equal((UpscalerPreset.AnimeUltra, UpscalerPreset.Off, true), (enhancement.RequestedUpscaler, enhancement.EffectiveUpscaler, enhancement.UpscalerBypassedNoScale));
        Assert.Equal((DebandMode.Medium, true, 0.5f, 1u), (enhancement.DebandMode, enhancement.DebandActive, enhancement.SharpenStrength, enhancement.FailedHooks));

        var diagnostics = Diagnostics();
        Assert.Equal((0.5, false, true), (diagnostics.GetProperty("volume").GetDouble(), diagnostics.GetProperty("muted").GetBoolean(), diagnostics.GetProperty("drc").GetBoolean()));
        Assert.Equal(-300, diagnostics.GetProperty("subtitle").GetProperty("delayMs").GetInt64());
        Assert.Equal([3, 12, 0, 0, 0, 0, 0, 0, 0, 0], diagnostics.GetProperty("equalizer").GetProperty("bandsDb").EnumerateArray().Select(b => b.GetDouble()));
        // Compared to three decimals because the split travels as a float.
        Assert.Equal(0.3, diagnostics.GetProperty("video").GetProperty("compareSplit").GetDouble(), 3);
        Assert.True(diagnostics.GetProperty("display").GetProperty("displayP3").GetBoolean());
    }

    [Fact]
    public void Dispose_ReleasesTheNativeListenerHandle()
    {
        // Inserting and then removing a placeholder reveals the handle just handed out; the test
        // expects the next listener to receive the following one.
        var handles = uniffi.player.FfiConverterTypePlayerListener.INSTANCE.handleMap;
        var before = handles.Insert(null!);
        handles.Remove(before);

        var other = new VPlayer();
        // Constructing a player registers its listener at that handle, and Dispose removes it.
        Assert.True(handles.TryGet(before + 1, out _));
        other.Dispose();

        Assert.False(handles.TryGet(before + 1, out _));
    }
}

public sealed class SwapChainSurfaceTests
{
    /// <summary>
    /// A fake view that records the swap chains passed to it and lets the test raise resize and
    /// display-change events.
    /// </summary>
    private sealed class TestView : ICompositionView
    {
        public readonly List<nint> Chains = [];
        public nint WindowHandle => 0x1234;
        public SurfaceMetrics Metrics { get; set; } = new(640, 360, 1.5);
        public event Action? MetricsChanged;
        public event Action? DisplayChanged;
        public void SetSwapChain(nint chain) => Chains.Add(chain);
        public void Resize(SurfaceMetrics metrics)
        {
            Metrics = metrics;
            MetricsChanged?.Invoke();
        }
        public void MoveToAnotherDisplay() => DisplayChanged?.Invoke();
    }

    [Fact]
    public void Surface_AttachesResizesRefreshesAndDetachesThePlayer()
    {
        using var player = new VPlayer();
        var view = new TestView();
        System.Text.Json.JsonElement Surface() => System.Text.Json.JsonDocument.Parse(player.ExportDiagnostics()).RootElement.GetProperty("surface");

        // Constructing the surface hands the view exactly one non-zero swap chain and reports it
        // as attached at the view's metrics.
        var surface = new VPlayerSwapChainSurface(player, view);
        var chain = Assert.Single(view.Chains);
        Assert.NotEqual(0, chain);
        Assert.Equal((chain, 640, 360, 1.5, true), ((nint)Surface().GetProperty("handle").GetInt64(), Surface().GetProperty("width").GetInt32(), Surface().GetProperty("height").GetInt32(), Surface().GetProperty("scale").GetDouble(), Surface().GetProperty("attached").GetBoolean()));

        // A resize updates the size and scale, and moving to another display counts one refresh.
        view.Resize(new SurfaceMetrics(1920, 1080, 2));
        view.MoveToAnotherDisplay();
        Assert.Equal((1920, 1080, 2.0, 1), (Surface().GetProperty("width").GetInt32(), Surface().GetProperty("height").GetInt32(), Surface().GetProperty("scale").GetDouble(), Surface().GetProperty("refreshes").GetInt32()));

        // After Dispose the surface reports itself detached and stops following resizes, so the
        // width stays 1920.
        surface.Dispose();
        view.Resize(new SurfaceMetrics(10, 10, 1));
        Assert.Equal((false, 1920), (Surface().GetProperty("attached").GetBoolean(), Surface().GetProperty("width").GetInt32()));
    }
}
