/*
 * Snapshot of playback state and position, with a nullable duration plus seeking and buffering
 * flags.
 */
namespace VPlayer.Core;

public sealed record PlaybackPosition(
    PlaybackState State,
    long PositionMs,
    long? DurationMs,
    bool Seeking,
    bool Buffering);
