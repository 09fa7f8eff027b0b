/*
 * Load settings: start position defaults to 0 ms, and audio stream and track preferences are
 * optional.
 */
namespace VPlayer.Core;

public sealed record LoadOptions(
    long PositionMs = 0,
    int? AudioStream = null)
{
    public TrackPreference? AudioTrack { get; init; }

    public TrackPreference? SubtitleTrack { get; init; }
}
