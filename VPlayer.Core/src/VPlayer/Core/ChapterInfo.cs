namespace VPlayer.Core;

/// <summary>One chapter; times are milliseconds.</summary>
public sealed record ChapterInfo(long Id, string Title, long StartMs, long EndMs);
