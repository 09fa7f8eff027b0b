// Plays one media file with VPlayer.Core and prints what the player reports:
//   dotnet run --project examples/VPlayer.Example -- <media path> [seconds]
using VPlayer.Core;
using Player = VPlayer.Core.VPlayer;

// Exit code 2 means wrong usage, 1 means a failed load, and 0 means a run that ended or timed out.
if (args.Length < 1)
{
    Console.Error.WriteLine("usage: VPlayer.Example <media path> [seconds]");
    return 2;
}
// Invariant culture makes "2.5" parse the same under any locale; without a second argument the run
// lasts 10 seconds.
var seconds = args.Length > 1 ? double.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture) : 10;

using var player = new Player();
var ended = new TaskCompletionSource();
// Starts below any real second, so the first position report always prints.
var lastSecond = -1L;
player.MediaInfoReady += info =>
{
    Console.WriteLine($"media {info.Path}, {info.DurationMs} ms");
    foreach (var chapter in info.Chapters) Console.WriteLine($"  chapter {chapter.Id} \"{chapter.Title}\" {chapter.StartMs}-{chapter.EndMs} ms");
};
player.TracksChanged += tracks =>
{
    foreach (var track in tracks) Console.WriteLine($"  track {track.Id} {track.Kind} {track.Codec} \"{track.Label}\"{(track.Selected ? " selected" : "")}");
};
player.StateChanged += state => Console.WriteLine($"state {state}");
// Interlocked.Exchange stores the new second and returns the previous one; a report at 2003 ms
// after one at 1999 ms prints, and a later report at 2500 ms does not.
player.PositionChanged += position =>
{
    // One line a second is enough to follow playback.
    if (position / 1000 != Interlocked.Exchange(ref lastSecond, position / 1000)) Console.WriteLine($"position {position} ms");
};
// TrySetResult keeps a repeated Ended from throwing.
player.Ended += () => ended.TrySetResult();

try
{
    await player.LoadAsync(new MediaSource(args[0]));
}
catch (PlaybackException error)
{
    Console.Error.WriteLine($"load failed: {error.Message}");
    return 1;
}
// Returns when playback ends or the time limit passes, whichever comes first; the player's using
// declaration disposes it when the program returns.
await Task.WhenAny(ended.Task, Task.Delay(TimeSpan.FromSeconds(seconds)));
Console.WriteLine(ended.Task.IsCompleted ? "ended" : $"stopped after {seconds} s");
return 0;
