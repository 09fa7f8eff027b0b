/*
 * Writes small WAV and Y4M files into a temporary folder, records a player's events as ordered
 * strings, and serves HTTP from the loopback address. Tests use these to drive a player. The
 * assembly attribute below runs tests one at a time. Each TestMedia owns one folder: Wav and Y4m
 * build bytes in memory and hand them to File, and Dispose deletes the folder and everything in
 * it. EventLog must be built before the player acts, or early events are lost.
 */
using System.Collections.Concurrent;
using System.Text;
using VPlayer.Core;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VPlayer.Core.Tests;

/// <summary>Small media files written by the tests themselves, in a folder removed afterwards.</summary>
public sealed class TestMedia : IDisposable
{
    /// <summary>
    /// Each instance gets its own new folder, so files from different tests never collide.
    /// </summary>
    public string Folder { get; } = Directory.CreateTempSubdirectory("vplayer-tests-").FullName;

    public void Dispose() => Directory.Delete(Folder, true);

    /// <summary>
    /// Writes under Folder and returns the full path, replacing any file already there with the
    /// same name.
    /// </summary>
    public string File(string name, byte[] bytes)
    {
        var path = Path.Combine(Folder, name);
        System.IO.File.WriteAllBytes(path, bytes);
        return path;
    }

    /// <summary>Mono 16-bit PCM at 8 kHz; sample i holds i, and each cue becomes a chapter.</summary>
    public string Wav(string name, int durationMs, params (uint Id, int AtMs, string Label)[] cues)
    {
        const int rate = 8000;
        // Integer division truncates, e.g. 250 ms gives 8000 * 250 / 1000 = 2000 samples, or 4000
        // data bytes.
        var samples = rate * durationMs / 1000;
        using var body = new MemoryStream();
        using var w = new BinaryWriter(body);
        // The size field holds the unpadded length, and an odd-length body gets one zero byte
        // after it so the next chunk starts on an even offset.
        void Chunk(string id, byte[] data)
        {
            w.Write(Encoding.ASCII.GetBytes(id));
            w.Write(data.Length);
            w.Write(data);
            if (data.Length % 2 == 1) w.Write((byte)0);
        }
        // Format 1 with one channel, 16 bits, a byte rate of rate * 2 and a block align of 2,
        // matching one 2-byte sample per frame.
        Chunk("fmt ", [1, 0, 1, 0, .. BitConverter.GetBytes(rate), .. BitConverter.GetBytes(rate * 2), 2, 0, 16, 0]);
        // The cast to short wraps, so sample values restart at -32768 once i passes 32767.
        Chunk("data", Enumerable.Range(0, samples).SelectMany(i => BitConverter.GetBytes((short)i)).ToArray());
        if (cues.Length > 0)
        {
            // A count, then six 32-bit fields per cue: its Id, three fixed fields and the sample
            // offset, e.g. AtMs 500 gives sample 4000.
            Chunk("cue ", [.. BitConverter.GetBytes(cues.Length), .. cues.SelectMany(c =>
                new[] { c.Id, 0u, 0x61746164u, 0u, 0u, (uint)(c.AtMs * rate / 1000) }.SelectMany(BitConverter.GetBytes))]);
            Chunk("LIST", [.. Encoding.ASCII.GetBytes("adtl"), .. cues.SelectMany(c =>
            {
                // The label is NUL-terminated, and its length plus the 4-byte cue Id becomes the
                // labl size field; an odd size gets one trailing pad byte that the size does not
                // count.
                var text = Encoding.UTF8.GetBytes(c.Label + "\0");
                var padded = text.Length % 2 == 1 ? [.. text, 0] : text;
                return Encoding.ASCII.GetBytes("labl").Concat(BitConverter.GetBytes(4 + text.Length)).Concat(BitConverter.GetBytes(c.Id)).Concat(padded);
            })]);
        }
        // Flushes the writer so body holds every chunk before it is copied.
        w.Flush();
        // The RIFF size counts the "WAVE" tag plus every chunk, so it is body length + 4.
        return File(name, [.. Encoding.ASCII.GetBytes("RIFF"), .. BitConverter.GetBytes((int)body.Length + 4), .. Encoding.ASCII.GetBytes("WAVE"), .. body.ToArray()]);
    }

    /// <summary>4:2:0 frames at 25 fps; frame i is a flat grey of luma 16 + 10 i.</summary>
    public string Y4m(string name, int width, int height, int frames)
    {
        var bytes = new List<byte>(Encoding.ASCII.GetBytes($"YUV4MPEG2 W{width} H{height} F25:1 Ip A1:1 C420jpeg\n"));
        // Chroma planes round each dimension up, e.g. 3×3 gives 2×2 = 4 bytes per plane.
        var chroma = (width + 1) / 2 * ((height + 1) / 2);
        for (var i = 0; i < frames; i++)
        {
            bytes.AddRange(Encoding.ASCII.GetBytes("FRAME\n"));
            // The byte cast wraps, so from frame 24 the luma value starts again near 0.
            bytes.AddRange(Enumerable.Repeat((byte)(16 + 10 * i), width * height));
            // U and V planes both filled with 128.
            bytes.AddRange(Enumerable.Repeat((byte)128, 2 * chroma));
        }
        return File(name, [.. bytes]);
    }
}

/// <summary>Records a player's events in the order they arrive.</summary>
public sealed class EventLog
{
    /// <summary>
    /// Backed by a FIFO queue, so Until sees entries in the order the handlers added them.
    /// </summary>
    private readonly BlockingCollection<string> entries = [];
    /// <summary>
    /// Kept apart from entries so frequent position updates never sit between the entries that
    /// Until waits for.
    /// </summary>
    public readonly ConcurrentQueue<long> Positions = new();
    public MediaInfo? Info;
    public IReadOnlyList<TrackInfo> Tracks = [];

    public EventLog(VPlayer player)
    {
        player.MediaLoadStarted += tag => entries.Add($"MediaLoadStarted:{tag}");
        player.StateChanged += state => entries.Add($"State:{state}");
        player.MediaInfoReady += info => { Info = info; entries.Add("MediaInfoReady"); };
        player.TracksChanged += tracks => { Tracks = tracks; entries.Add("TracksChanged"); };
        player.FirstFramePresented += tag => entries.Add($"FirstFrame:{tag}");
        player.SeekCompleted += position => entries.Add($"Seek:{position}");
        player.Ended += () => entries.Add("Ended");
        player.PositionChanged += Positions.Enqueue;
        player.CustomShaderFailed += failure => entries.Add($"ShaderFailed:{failure.Id}:{failure.Kind}");
        player.PlaybackFailed += error => entries.Add($"Failed:{error.Message}");
    }

    /// <summary>Takes entries until one equals <paramref name="entry" />, and returns all taken.</summary>
    public List<string> Until(string entry, int timeoutMs = 5000)
    {
        var taken = new List<string>();
        // The timeout applies to each take, so the whole wait can run longer than timeoutMs.
        // Entries before the match are removed too.
        while (entries.TryTake(out var next, timeoutMs))
        {
            taken.Add(next);
            if (next == entry) return taken;
        }
        // The message lists everything taken, which shows what arrived instead.
        throw new TimeoutException($"no {entry} after [{string.Join(", ", taken)}]");
    }
}

/// <summary>
/// An HTTP server on 127.0.0.1 for one test. Each request is answered by <c>respond</c> from its
/// path and headers with a status, a body and a delay before the body.
/// </summary>
public sealed class LoopbackServer : IDisposable
{
    /// <summary>
    /// Port 0 lets the system pick a free port; Url reads it back after Start.
    /// </summary>
    private readonly System.Net.Sockets.TcpListener listener = new(System.Net.IPAddress.Loopback, 0);
    private readonly CancellationTokenSource stop = new();
    public readonly ConcurrentQueue<(string Path, Dictionary<string, string> Headers)> Requests = new();

    public LoopbackServer(Func<string, (int Status, byte[] Body, int DelayMs)> respond)
    {
        listener.Start();
        // Accept loop; each connection runs on its own task so a delayed body does not hold up
        // other requests.
        _ = Task.Run(async () =>
        {
            while (!stop.IsCancellationRequested)
            {
                var client = await listener.AcceptTcpClientAsync(stop.Token);
                _ = Task.Run(async () =>
                {
                    using var _ = client;
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    // The path is the second space-separated token of the request line.
                    var path = (await reader.ReadLineAsync())!.Split(' ')[1];
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    for (var line = await reader.ReadLineAsync(); !string.IsNullOrEmpty(line); line = await reader.ReadLineAsync())
                        headers[line[..line.IndexOf(':')]] = line[(line.IndexOf(':') + 1)..].Trim();
                    // Recorded before respond is called, so tests can check requests even if the
                    // body never arrives.
                    Requests.Enqueue((path, headers));
                    var (status, body, delay) = respond(path);
                    // Status and headers go out at once and only the body waits for the delay, so
                    // a client sees a response start and then stall.
                    await stream.WriteAsync(Encoding.ASCII.GetBytes($"HTTP/1.1 {status} X\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n"));
                    await Task.Delay(delay, stop.Token);
                    await stream.WriteAsync(body);
                });
            }
        });
    }

    public string Url(string path) => $"http://127.0.0.1:{((System.Net.IPEndPoint)listener.LocalEndpoint).Port}{path}";

    public void Dispose()
    {
        // Cancelling ends the accept loop and cuts short any pending body delay.
        stop.Cancel();
        listener.Stop();
    }
}
