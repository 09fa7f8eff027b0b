/*
 * Immutable records that carry watch progress, history, library, glossary, sync and subtitle-cache
 * data between app code and the native uniffi.player bindings. WatchProgress converts both ways
 * with its native record, GlossaryEntry converts only from native, and the other records are plain
 * data shapes.
 */
namespace VPlayer.Core;

using uniffi.player;

public sealed record WatchProgress(string IdentityKey, string Path, long PositionMs,
    long? DurationMs, bool Finished = false, TrackPreference? AudioTrack = null,
    TrackPreference? SubtitleTrack = null, long SubtitleDelayMs = 0,
    long AudioDelayMs = 0) {
    /// <summary>
    /// A null AudioTrack or SubtitleTrack stays null through the ?. operator, and field order must
    /// match the native record's constructor.
    /// </summary>
    internal uniffi.player.WatchProgressRecord ToNative() =>
        new uniffi.player.WatchProgressRecord(IdentityKey, Path, PositionMs, DurationMs, Finished,
            AudioTrack?.ToNative(), SubtitleTrack?.ToNative(), SubtitleDelayMs, AudioDelayMs);

    /// <summary>
    /// The native subDelayMs feeds SubtitleDelayMs. Track fields go to TrackPreference.FromNative
    /// unchecked, so null handling rests there.
    /// </summary>
    internal static WatchProgress FromNative(uniffi.player.WatchProgressRecord value) =>
        new WatchProgress(value.identityKey, value.path, value.positionMs, value.durationMs,
            value.finished, TrackPreference.FromNative(value.audioTrack),
            TrackPreference.FromNative(value.subtitleTrack), value.subDelayMs,
            value.audioDelayMs);
}

public sealed record HistoryItem(WatchProgress Progress, long UpdatedMs);

public sealed record LibraryFolder(long Id, string Path, byte[]? Bookmark);

public sealed record LibraryItem(string IdentityKey, string Path, long FolderId);

public sealed record GlossaryEntry(
    long Id,
    string ScopeKey,
    string Source,
    string Target,
    bool Enabled = true,
    long UpdatedMs = 0)
{
    /// <summary>
    /// Conversion runs one way only, copying every native field in constructor order.
    /// </summary>
    internal static GlossaryEntry FromNative(uniffi.player.GlossaryEntry value) =>
        new(
            value.id,
            value.scopeKey,
            value.source,
            value.target,
            value.enabled,
            value.updatedMs);
}

public sealed record SyncServerIdentity(
    string LocalIdentity,
    string Kind,
    string ServerId,
    string ItemId,
    string SeriesId,
    string GlossaryScope);

public sealed record SyncChanges(
    ulong Progress,
    ulong Glossary,
    ulong PublishedProgress,
    ulong PublishedGlossary);

public sealed record SubtitleCacheStats(
    ulong SizeBytes,
    ulong Entries,
    ulong QuotaBytes);
