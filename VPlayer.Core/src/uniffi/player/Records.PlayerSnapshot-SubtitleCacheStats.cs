/*
 * Defines five immutable records passed across a foreign-function boundary, each paired with a
 * converter that turns it into bytes on a BigEndianStream and back. Every converter handles its
 * fields in one fixed order in Read, AllocationSize and Write, passing each field to the shared
 * converter for that field's type. A record's byte form is just its fields' encodings placed end
 * to end, and the record adds no tag or length of its own. Each converter is reached through its
 * static INSTANCE.
 */
namespace uniffi.player;

using System;
using System.Runtime.CompilerServices;

/// <summary>
/// The null default on secondarySubtitleId only lets C# callers leave it out. It is still read and
/// written through the optional Int64 converter like every other field.
/// </summary>
internal record PlayerSnapshot(
    PlaybackState @state,
    Int64 @positionMs,
    Int64? @durationMs,
    bool @seeking,
    bool @buffering,
    uniffi.player.TimeRange[] @bufferedRanges,
    Int64 @bufferedMs,
    float @volume,
    bool @muted,
    Int64? @secondarySubtitleId = null
) {
}

internal class FfiConverterTypePlayerSnapshot: FfiConverterRustBuffer<PlayerSnapshot> {
    /// <summary>
    /// The converter has no instance state, so this one shared object serves every call.
    /// </summary>
    public static FfiConverterTypePlayerSnapshot INSTANCE = new FfiConverterTypePlayerSnapshot();

    /// <summary>
    /// C# evaluates arguments left to right as written, even when they are named. Moving one of
    /// these lines would therefore change which bytes land in which field, and Write would no
    /// longer match.
    /// </summary>
    public override PlayerSnapshot Read(BigEndianStream stream) {
        return new PlayerSnapshot(
            state: FfiConverterTypePlaybackState.INSTANCE.Read(stream),
            positionMs: FfiConverterInt64.INSTANCE.Read(stream),
            durationMs: FfiConverterOptionalInt64.INSTANCE.Read(stream),
            seeking: FfiConverterBoolean.INSTANCE.Read(stream),
            buffering: FfiConverterBoolean.INSTANCE.Read(stream),
            bufferedRanges: FfiConverterSequenceTypeTimeRange.INSTANCE.Read(stream),
            bufferedMs: FfiConverterInt64.INSTANCE.Read(stream),
            volume: FfiConverterFloat.INSTANCE.Read(stream),
            muted: FfiConverterBoolean.INSTANCE.Read(stream),
            secondarySubtitleId: FfiConverterOptionalInt64.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The total is the sum of each field's size from the same converters Write uses. If a field is
    /// added to Write but left out here, the computed size falls short of the bytes actually
    /// written.
    /// </summary>
    public override int AllocationSize(PlayerSnapshot value) {
        return
            FfiConverterTypePlaybackState.INSTANCE.AllocationSize(value.@state) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.@positionMs) +
            FfiConverterOptionalInt64.INSTANCE.AllocationSize(value.@durationMs) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@seeking) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@buffering) +
            FfiConverterSequenceTypeTimeRange.INSTANCE.AllocationSize(value.@bufferedRanges) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.@bufferedMs) +
            FfiConverterFloat.INSTANCE.AllocationSize(value.@volume) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@muted) +
            FfiConverterOptionalInt64.INSTANCE.AllocationSize(value.@secondarySubtitleId);
    }

    /// <summary>
    /// The order here must match Read exactly. A new field has to go at the same position in all
    /// three methods, and whatever decodes these bytes must expect that same order.
    /// </summary>
    public override void Write(PlayerSnapshot value, BigEndianStream stream) {
            FfiConverterTypePlaybackState.INSTANCE.Write(value.@state, stream);
            FfiConverterInt64.INSTANCE.Write(value.@positionMs, stream);
            FfiConverterOptionalInt64.INSTANCE.Write(value.@durationMs, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@seeking, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@buffering, stream);
            FfiConverterSequenceTypeTimeRange.INSTANCE.Write(value.@bufferedRanges, stream);
            FfiConverterInt64.INSTANCE.Write(value.@bufferedMs, stream);
            FfiConverterFloat.INSTANCE.Write(value.@volume, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@muted, stream);
            FfiConverterOptionalInt64.INSTANCE.Write(value.@secondarySubtitleId, stream);
    }
}


/// <summary>
/// The id comes before the title on the stream, in all three converter methods.
/// </summary>
internal record Playlist(
    Int64 @id,
    string @title
) {
}

internal class FfiConverterTypePlaylist: FfiConverterRustBuffer<Playlist> {
    public static FfiConverterTypePlaylist INSTANCE = new FfiConverterTypePlaylist();

    /// <summary>
    /// The variable-length title comes last, so the id is always at the start of the bytes.
    /// </summary>
    public override Playlist Read(BigEndianStream stream) {
        return new Playlist(
            id: FfiConverterInt64.INSTANCE.Read(stream),
            title: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(Playlist value) {
        return
            FfiConverterInt64.INSTANCE.AllocationSize(value.@id) +
            FfiConverterString.INSTANCE.AllocationSize(value.@title);
    }

    public override void Write(Playlist value, BigEndianStream stream) {
            FfiConverterInt64.INSTANCE.Write(value.@id, stream);
            FfiConverterString.INSTANCE.Write(value.@title, stream);
    }
}


/// <summary>
/// This record has one field, so its encoding is exactly the encoding of that boolean.
/// </summary>
internal record ScreenshotOptions(
    bool @includeSubtitles
) {
}

internal class FfiConverterTypeScreenshotOptions: FfiConverterRustBuffer<ScreenshotOptions> {
    public static FfiConverterTypeScreenshotOptions INSTANCE = new FfiConverterTypeScreenshotOptions();

    public override ScreenshotOptions Read(BigEndianStream stream) {
        return new ScreenshotOptions(
            includeSubtitles: FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(ScreenshotOptions value) {
        return
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@includeSubtitles);
    }

    public override void Write(ScreenshotOptions value, BigEndianStream stream) {
            FfiConverterBoolean.INSTANCE.Write(value.@includeSubtitles, stream);
    }
}


/// <summary>
/// The nested MediaSegment is encoded inline by its own converter and comes before the flag. Its
/// size therefore depends on that converter.
/// </summary>
internal record SegmentAvailability(
    MediaSegment @segment,
    bool @automatic
) {
}

internal class FfiConverterTypeSegmentAvailability: FfiConverterRustBuffer<SegmentAvailability> {
    public static FfiConverterTypeSegmentAvailability INSTANCE = new FfiConverterTypeSegmentAvailability();

    /// <summary>
    /// The segment must be read completely before the boolean, because the boolean's position
    /// depends on how many bytes the segment used.
    /// </summary>
    public override SegmentAvailability Read(BigEndianStream stream) {
        return new SegmentAvailability(
            segment: FfiConverterTypeMediaSegment.INSTANCE.Read(stream),
            automatic: FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(SegmentAvailability value) {
        return
            FfiConverterTypeMediaSegment.INSTANCE.AllocationSize(value.@segment) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@automatic);
    }

    public override void Write(SegmentAvailability value, BigEndianStream stream) {
            FfiConverterTypeMediaSegment.INSTANCE.Write(value.@segment, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@automatic, stream);
    }
}


/// <summary>
/// Three unsigned 64-bit counters. Nothing in this record requires sizeBytes to stay at or below
/// quotaBytes.
/// </summary>
internal record SubtitleCacheStats(
    UInt64 @sizeBytes,
    UInt64 @entries,
    UInt64 @quotaBytes
) {
}

internal class FfiConverterTypeSubtitleCacheStats: FfiConverterRustBuffer<SubtitleCacheStats> {
    public static FfiConverterTypeSubtitleCacheStats INSTANCE = new FfiConverterTypeSubtitleCacheStats();

    /// <summary>
    /// All three fields share one type, so no type error would catch two of these lines being
    /// swapped. The values would just be silently misassigned unless Write were changed to match.
    /// </summary>
    public override SubtitleCacheStats Read(BigEndianStream stream) {
        return new SubtitleCacheStats(
            sizeBytes: FfiConverterUInt64.INSTANCE.Read(stream),
            entries: FfiConverterUInt64.INSTANCE.Read(stream),
            quotaBytes: FfiConverterUInt64.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(SubtitleCacheStats value) {
        return
            FfiConverterUInt64.INSTANCE.AllocationSize(value.@sizeBytes) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.@entries) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.@quotaBytes);
    }

    /// <summary>
    /// The order sizeBytes, entries, quotaBytes must stay the same as in Read above.
    /// </summary>
    public override void Write(SubtitleCacheStats value, BigEndianStream stream) {
            FfiConverterUInt64.INSTANCE.Write(value.@sizeBytes, stream);
            FfiConverterUInt64.INSTANCE.Write(value.@entries, stream);
            FfiConverterUInt64.INSTANCE.Write(value.@quotaBytes, stream);
    }
}
