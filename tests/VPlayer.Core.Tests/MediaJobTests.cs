/*
 * Exercises the player's on-demand jobs against small generated media: attaching subtitle files
 * and URLs, live subtitle tracks, pictures, audio windows, online-subtitle hashing, URL refresh
 * after HTTP errors, and headless reading. Each test gets a fresh TestMedia folder and VPlayer,
 * with an EventLog attached in the constructor so steps can block on named events through
 * log.Until; Dispose releases the player before the media. Failures are checked through the
 * PlaybackException message, which carries the error kind, such as Format, Decoder, Audio or
 * Source.
 */
using System.IO.Compression;
using System.Text;
using System.Text.Json;

namespace VPlayer.Core.Tests;

public sealed class MediaJobTests : IDisposable
{
    /// <summary>
    /// Three cues, at 500–1000, 1500–2000 and 3000–3500 ms, so a read window that ends at 2000 ms
    /// holds only the first two.
    /// </summary>
    private const string Srt = "1\n00:00:00,500 --> 00:00:01,000\nOne\n\n2\n00:00:01,500 --> 00:00:02,000\nTwo\n\n3\n00:00:03,000 --> 00:00:03,500\nThree\n";
    private readonly TestMedia media = new();
    private readonly VPlayer player = new();
    private readonly EventLog log;

    /// <summary>
    /// The log is attached in the constructor, so it sees every event the player raises from the
    /// first load on.
    /// </summary>
    public MediaJobTests() => log = new EventLog(player);

    public void Dispose()
    {
        player.Dispose();
        media.Dispose();
    }

    private async Task Load(string path)
    {
        await player.LoadAsync(new MediaSource(path));
        // Waiting for Playing makes every test start from media that is already running.
        log.Until("State:Playing");
    }

    /// <summary>Width, height and the RGB of the top-left pixel of a PNG.</summary>
    private static (int Width, int Height, (byte, byte, byte) Pixel) Png(byte[] png)
    {
        // The first four bytes of the PNG signature.
        Assert.Equal([0x89, (byte)'P', (byte)'N', (byte)'G'], png[..4]);
        // PNG stores its integers big-endian.
        int BigEndian(int at) => png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
        // The 8-byte signature and the 25-byte IHDR chunk end at offset 33, where the next chunk's
        // length sits; that chunk's data starts 8 bytes later, at 41. This assumes the chunk right
        // after IHDR holds the image data.
        using var pixels = new ZLibStream(new MemoryStream(png, 41, BigEndian(33)), CompressionMode.Decompress);
        // The first scanline begins with a filter-type byte, so bytes 1 to 3 are the red, green
        // and blue of the top-left pixel for 8-bit RGB.
        var row = new byte[4];
        pixels.ReadExactly(row);
        // Width and height are the first two IHDR fields, at offsets 16 and 20.
        return (BigEndian(16), BigEndian(20), (row[1], row[2], row[3]));
    }

    [Fact]
    public async Task AttachSubtitleAsync_FileAndLoopbackUrl_AddTracksSelectedOnRequest()
    {
        using var server = new LoopbackServer(_ => (200, Encoding.UTF8.GetBytes(Srt), 0));
        await Load(media.Wav("a.wav", 4000));

        // select: false adds the track without selecting it.
        var fromFile = await player.AttachSubtitleAsync(new MediaSource(media.File("extra.srt", Encoding.UTF8.GetBytes(Srt))), select: false);
        log.Until("TracksChanged");
        Assert.False(log.Tracks.Single(t => t.Id == fromFile).Selected);
        var fromUrl = await player.AttachSubtitleAsync(new MediaSource(server.Url("/subs/remote.srt")));
        // Two TracksChanged events are awaited here, against one for the unselected attach above,
        // before the track list is checked.
        log.Until("TracksChanged");
        log.Until("TracksChanged");

        var track = log.Tracks.Single(t => t.Id == fromUrl);
        // The label is the last segment of the URL path.
        Assert.Equal(("remote.srt", true, TrackSource.ExternalFile), (track.Label, track.Selected, track.Source));
        // The 0–2000 ms window leaves out the third cue at 3000 ms, while reading the file-backed
        // track with no window returns all three.
        Assert.Equal(["One", "Two"], (await player.ReadTextSubtitlesAsync(fromUrl, 0, 2000)).Select(c => c.Text));
        Assert.Equal(3, (await player.ReadTextSubtitlesAsync(fromFile)).Count);
        // A body with no cues fails with the Format kind.
        var broken = await Assert.ThrowsAsync<PlaybackException>(() => player.AttachSubtitleAsync(new MediaSource(media.File("bad.srt", "no cues"u8.ToArray()))));
        Assert.Equal("Format", broken.Message);
    }

    [Fact]
    public async Task DynamicSubtitleTrack_KeepsUpsertedCuesInOrderUntilCleared()
    {
        await Load(media.Wav("live.wav", 4000));
        var track = player.CreateDynamicSubtitleTrack("Live", "en");
        Assert.Equal(TrackSource.DynamicStream, log.Tracks.Single(t => t.Id == track.Id).Source);

        // Cue 2 is written twice, and the batch replaces the earlier version by id, so only the
        // 2600 ms "later, final" version remains; cue 1 is read back first although it was
        // inserted later.
        player.UpsertSubtitleCue(track, new SubtitleCue(2, 2000, 2500, "later", null, false));
        player.UpsertSubtitleCues(track, [new SubtitleCue(1, 1000, 1500, "first", "eerste"), new SubtitleCue(2, 2000, 2600, "later, final")]);
        player.SetSubtitleDisplayMode(track, SubtitleDisplayMode.TranslationOnly);

        Assert.Equal(
            [new SubtitleCue(1, 1000, 1500, "first", "eerste"), new SubtitleCue(2, 2000, 2600, "later, final")],
            await player.ReadTextSubtitlesAsync(track.Id));
        var modes = JsonDocument.Parse(player.ExportDiagnostics()).RootElement.GetProperty("subtitle").GetProperty("displayModes");
        // The chosen display mode shows up in diagnostics under the track id, here as 2.
        Assert.Equal(2, modes.GetProperty(track.Id.ToString()).GetInt32());
        player.ClearDynamicSubtitleTrack(track);
        Assert.Empty(await player.ReadTextSubtitlesAsync(track.Id));
    }

    [Fact]
    public async Task Pictures_AreTheFrameAtThatTimeScaledToTheWidth()
    {
        var path = media.Y4m("pic.y4m", 64, 32, 20);
        await Load(path);
        // Pausing and seeking to 400 ms fixes the player's own frame before the picture jobs run.
        player.Pause();
        player.Seek(400);
        log.Until("Seek:400");

        // Asked for width 16 at 200 ms, the 64×32 source scales to 16×8.
        var thumbnail = Png((await player.ThumbnailAsync(200, 16)).PngBytes);
        var screenshot = await player.ScreenshotAsync();
        var captured = Png((await player.CaptureCoverAsync(1000)).PngBytes);
        // ExtractCoverAsync is static and works from the path, without the loaded player; width 32
        // gives 32×16.
        var cover = await VPlayer.ExtractCoverAsync(path, 32);

        // The three different grey levels show that the thumbnail, the captured cover and the
        // extracted cover are not all copies of one frame.
        Assert.Equal((16, 8, ((byte)66, (byte)66, (byte)66)), (thumbnail.Width, thumbnail.Height, thumbnail.Pixel));
        // The screenshot keeps the full 64×32 size.
        Assert.Equal((64u, 32u), (screenshot.Width, screenshot.Height));
        Assert.Equal((64, 32, ((byte)116, (byte)116, (byte)116)), (captured.Width, captured.Height, captured.Pixel));
        Assert.Equal((32u, 16u, ((byte)16, (byte)16, (byte)16)), (cover.Width, cover.Height, Png(cover.PngBytes).Pixel));
    }

    [Fact]
    public async Task ExtractAudioAsync_GivesTheSamplesOfTheWindow()
    {
        await Load(media.Wav("pcm.wav", 2000));

        // At 8000 Hz mono, 500 ms starts at sample 4000 and 10 ms spans 80 samples; each expected
        // sample is its index divided by 32768.
        var window = await player.ExtractAudioAsync(500, 10);

        Assert.Equal((500L, 510L, 8000u, (ushort)1), (window.StartMs, window.EndMs, window.SampleRate, window.Channels));
        Assert.Equal(Enumerable.Range(4000, 80).Select(i => i / 32768f), window.Samples);
    }

    [Fact]
    public async Task Jobs_OnMediaWithoutThatStream_FailAsTheWrapperMapsThem()
    {
        await Load(media.Wav("sound.wav", 1000));
        // Media with no video fails the picture jobs with the Decoder kind, and media with no
        // audio fails ExtractAudioAsync with the Audio kind.
        Assert.Equal("Decoder", (await Assert.ThrowsAsync<PlaybackException>(() => player.ThumbnailAsync(0, 10))).Message);
        Assert.Equal("Decoder", (await Assert.ThrowsAsync<PlaybackException>(() => player.ScreenshotAsync())).Message);

        await Load(media.Y4m("picture.y4m", 8, 8, 5));
        Assert.Equal("Audio", (await Assert.ThrowsAsync<PlaybackException>(() => player.ExtractAudioAsync(0, 100))).Message);
    }

    [Fact]
    public async Task ExtractCoverAsync_CancelledWhileFetching_CancelsTheNativeJob()
    {
        var y4m = File.ReadAllBytes(media.Y4m("slow.y4m", 8, 8, 2));
        using var server = new LoopbackServer(_ => (200, y4m, 3000));
        // The token fires at 200 ms, and the 2000 ms bound lies below the 3000 the server is given
        // for this reply, so the call has to end on cancellation and not on a finished fetch.
        using var cancel = new CancellationTokenSource(200);
        var watch = System.Diagnostics.Stopwatch.StartNew();

        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => VPlayer.ExtractCoverAsync(server.Url("/slow.y4m"), 8, null, cancel.Token));

        Assert.InRange(watch.ElapsedMilliseconds, 0, 2000);
    }

    [Fact]
    public async Task OnlineSubtitleMedia_HashesTheFileAndAttachesPrimaryAndSecondary()
    {
        await Load(media.Wav("movie.wav", 4000));
        using var online = await player.CaptureOnlineSubtitleMediaAsync();

        // The hash must be 16 lowercase hex digits, and it changes with the loaded media, as
        // checked after other.wav is loaded.
        var hash = await online.MovieHashAsync();
        var primary = await online.AttachAsync("Dutch", "srt", "nl", Encoding.UTF8.GetBytes(Srt));
        log.Until("TracksChanged");
        log.Until("TracksChanged");
        // secondary: true makes this track the secondary subtitle.
        var secondary = await online.AttachAsync("English", "srt", "en", Encoding.UTF8.GetBytes(Srt), secondary: true);

        Assert.Matches("^[0-9a-f]{16}$", hash);
        var track = log.Tracks.Single(t => t.Id == primary);
        Assert.Equal(("nl", true), (track.Language, track.Selected));
        Assert.Equal(secondary, player.SecondarySubtitleId);
        // A one-byte ass body fails with the Format kind.
        Assert.Equal("Format", (await Assert.ThrowsAsync<PlaybackException>(() => online.AttachAsync("x", "ass", null!, [1]))).Message);

        await Load(media.Wav("other.wav", 1000));
        using var other = await player.CaptureOnlineSubtitleMediaAsync();
        Assert.NotEqual(hash, await other.MovieHashAsync());
    }

    /// <summary>
    /// Records every refresh request and returns whatever the given function produces, so a test
    /// can script a new source, null or an exception.
    /// </summary>
    private sealed class Refresher(Func<MediaSource?> answer) : IUrlRefreshProvider
    {
        public readonly List<(string, string, string)> Calls = [];

        public MediaSource? RefreshUrl(string cacheKey, string expiredUri, string reason)
        {
            Calls.Add((cacheKey, expiredUri, reason));
            return answer();
        }
    }

    [Fact]
    public async Task LoadAsync_LoopbackHttp_SendsHeadersAndRefreshesAnExpiredUrl()
    {
        var wav = File.ReadAllBytes(media.Wav("stream.wav", 1500));
        // Only /fresh.wav serves the audio; /gone.wav answers 410 and every other path answers
        // 403.
        using var server = new LoopbackServer(path => path == "/fresh.wav" ? (200, wav, 0) : (path == "/gone.wav" ? 410 : 403, [], 0));
        var refresher = new Refresher(() => new MediaSource(server.Url("/fresh.wav"), new Dictionary<string, string> { ["X-Token"] = "new" }));
        player.SetUrlRefreshProvider(refresher);

        // The third MediaSource argument is the cache key that the refresher receives.
        await player.LoadAsync(new MediaSource(server.Url("/old.wav"), new Dictionary<string, string> { ["X-Token"] = "old" }, "episode-7"));
        log.Until("State:Playing");

        // One 403 leads to exactly one refresh call, and the retry goes to the returned URL with
        // the returned headers.
        Assert.Equal([("episode-7", server.Url("/old.wav"), "HTTP 403")], refresher.Calls);
        Assert.Equal([("/old.wav", "old"), ("/fresh.wav", "new")], server.Requests.Select(r => (r.Path, r.Headers["X-Token"])));
        Assert.Equal(1500, log.Info!.DurationMs);

        // Whether the refresher throws or returns null, the load fails with the Source kind.
        player.SetUrlRefreshProvider(new Refresher(() => throw new InvalidOperationException()));
        Assert.Equal("Source", (await Assert.ThrowsAsync<PlaybackException>(() => player.LoadAsync(new MediaSource(server.Url("/gone.wav"))))).Message);
        player.SetUrlRefreshProvider(new Refresher(() => null));
        Assert.Equal("Source", (await Assert.ThrowsAsync<PlaybackException>(() => player.LoadAsync(new MediaSource(server.Url("/old.wav"))))).Message);
    }

    [Fact]
    public async Task HeadlessMedia_ReadsInfoTextAndAudioWithoutPlaying()
    {
        var path = media.Wav("podcast.wav", 3000);
        // A .srt with the same base name next to the media is picked up as a sidecar text track.
        File.WriteAllText(Path.ChangeExtension(path, ".srt"), Srt);

        using var headless = await HeadlessMedia.OpenAsync(path);
        var info = headless.Info();
        var text = Assert.Single(info.Text);
        var audio = Assert.Single(info.Audio);

        Assert.Equal((3000L, "pcm_s16le", Path.ChangeExtension(path, ".srt")), (info.DurationMs!.Value, audio.Codec, text.SidecarPath));
        Assert.Equal(["One", "Two", "Three"], (await headless.ReadTextAsync(text.Id)).Select(c => c.Text));
        // Null picks the default audio stream; at 8000 Hz, 1000 ms starts at sample 8000 and 5 ms
        // spans 40 samples.
        var window = await headless.ReadAudioAsync(null, 1000, 5);
        Assert.Equal(Enumerable.Range(8000, 40).Select(i => i / 32768f), window.Samples);
        // Asking for audio from the text stream's id fails with Audio, and a two-byte file fails
        // to open with Format.
        Assert.Equal("Audio", (await Assert.ThrowsAsync<PlaybackException>(() => headless.ReadAudioAsync((int)text.Id, 0, 5))).Message);
        Assert.Equal("Format", (await Assert.ThrowsAsync<PlaybackException>(() => HeadlessMedia.OpenAsync(media.File("x.wav", [1, 2])))).Message);
    }
}
