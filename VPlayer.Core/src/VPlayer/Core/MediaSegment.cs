namespace VPlayer.Core;

public enum MediaSegmentKind
{
    Intro,
    Credits,
}

/// <summary>A skippable part of the media; FinalSegment marks the last one before the end.</summary>
public sealed record MediaSegment(MediaSegmentKind Kind, bool FinalSegment);
