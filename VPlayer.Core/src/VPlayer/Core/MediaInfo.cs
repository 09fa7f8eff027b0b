namespace VPlayer.Core;

/// <summary>Probed media description: path, duration (milliseconds), and chapters. <see cref="DurationMs" /> is null when
/// the reader can't determine one.</summary>
public sealed record MediaInfo(string Path, long? DurationMs, IReadOnlyList<ChapterInfo> Chapters)
{
    /// <summary>
    /// ToArray gives the record its own chapter snapshot; a null native duration passes through as
    /// unknown.
    /// </summary>
    internal static MediaInfo FromNative(uniffi.player.MediaInfo info)
        => new(info.path, info.durationMs, info.chapters.Select(c => new ChapterInfo(c.id, c.title, c.startMs, c.endMs)).ToArray());
}
