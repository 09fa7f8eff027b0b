/*
 * Immutable playback snapshot: the decoder, codec, frame-size, frame-count, sync and color-output
 * values are required positionally, while optional color details, quality and skipped-present
 * counts are set by object initializers or with-expressions.
 */
namespace VPlayer.Core;

public sealed record PlaybackStats(
    string DecodeMode,
    string VideoCodec,
    string AudioCodec,
    uint Width,
    uint Height,
    double Fps,
    ulong RenderedFrames,
    ulong DroppedFrames,
    double AvSyncMs,
    string ColorOutput,
    string DolbyVision)
{
    public string? ColorMatrix { get; init; }

    public string? ColorPrimaries { get; init; }

    public string? ColorRange { get; init; }

    public string? TransferFunction { get; init; }

    public byte BitDepth { get; init; }

    public double EdrHeadroom { get; init; }

    public QualityPreset ActiveQuality { get; init; }

    public ulong SkippedPresentTicks { get; init; }

    /// <summary>
    /// Left null when no enhancement report is supplied.
    /// </summary>
    public EnhancementActivity? Enhancement { get; init; }
}
