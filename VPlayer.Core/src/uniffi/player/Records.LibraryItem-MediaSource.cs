/*
 * Declares records that cross a foreign-function boundary as raw bytes, each paired with a
 * singleton converter that reads, sizes and writes it on a big-endian stream. A record's byte
 * layout is just its fields in declaration order, each encoded by that field type's own converter,
 * with no tags or names between them. Read, AllocationSize and Write in each converter therefore
 * list the same fields in the same order. Reordering a record's parameters without changing all
 * three, and the peer that produces or consumes the bytes, shifts every later field.
 */
#nullable enable

using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Buffers;

namespace uniffi.player {
/// <summary>
/// No field is validated here, so an empty key or path, or any folderId including negatives, is
/// carried through unchanged.
/// </summary>
internal record LibraryItem(
    string identityKey, 
    string path, 
    long folderId
) {
}

/**
 * @suppress
 */
internal class FfiConverterTypeLibraryItem: FfiConverterRustBuffer<LibraryItem> {
    /// <summary>
    /// One shared instance serves every call; the converter holds no per-call state, so the same
    /// object is reused for all items.
    /// </summary>
    public static FfiConverterTypeLibraryItem INSTANCE = new FfiConverterTypeLibraryItem();

    /// <summary>
    /// Arguments are evaluated left to right, so the first string read becomes identityKey and the
    /// second becomes path; swapping the parameter order would silently swap the two values.
    /// </summary>
    public override LibraryItem Read(BigEndianStream stream) {
        return new LibraryItem(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterInt64.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Uses the same field converters in the same order as Write, so this total stays consistent
    /// with the bytes Write emits only while the two lists are kept in step.
    /// </summary>
    public override int AllocationSize(LibraryItem value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.identityKey) +
            FfiConverterString.INSTANCE.AllocationSize(value.path) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.folderId);
    }

    /// <summary>
    /// The write order must match Read exactly: identityKey, path, then folderId.
    /// </summary>
    public override void Write(LibraryItem value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.identityKey, stream);
            FfiConverterString.INSTANCE.Write(value.path, stream);
            FfiConverterInt64.INSTANCE.Write(value.folderId, stream);
    }
}

/**
 * @param audioTrack:  Preferred audio track.
*/
internal record LoadOptions(
    long positionMs = 0L, 
    TrackPreference? audioTrack = null, 
    TrackPreference? subtitleTrack = null
) {
}

/**
 * @suppress
 */
internal class FfiConverterTypeLoadOptions: FfiConverterRustBuffer<LoadOptions> {
    /// <summary>
    /// Shared, stateless instance used wherever a LoadOptions is encoded or decoded.
    /// </summary>
    public static FfiConverterTypeLoadOptions INSTANCE = new FfiConverterTypeLoadOptions();

    /// <summary>
    /// Read always supplies all three values from the stream, so the record's defaults apply only
    /// when C# code constructs LoadOptions directly.
    /// </summary>
    public override LoadOptions Read(BigEndianStream stream) {
        // The two optional track preferences are read with the same converter, so only their
        // position tells audioTrack from subtitleTrack.
        return new LoadOptions(
                FfiConverterInt64.INSTANCE.Read(stream),
                FfiConverterOptionalTypeTrackPreference.INSTANCE.Read(stream),
                FfiConverterOptionalTypeTrackPreference.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(LoadOptions value) {
        return
            FfiConverterInt64.INSTANCE.AllocationSize(value.positionMs) +
            FfiConverterOptionalTypeTrackPreference.INSTANCE.AllocationSize(value.audioTrack) +
            FfiConverterOptionalTypeTrackPreference.INSTANCE.AllocationSize(value.subtitleTrack);
    }

    /// <summary>
    /// Each optional track goes through the optional converter, so a null audioTrack or
    /// subtitleTrack is written rather than skipped, keeping later fields aligned.
    /// </summary>
    public override void Write(LoadOptions value, BigEndianStream stream) {
            FfiConverterInt64.INSTANCE.Write(value.positionMs, stream);
            FfiConverterOptionalTypeTrackPreference.INSTANCE.Write(value.audioTrack, stream);
            FfiConverterOptionalTypeTrackPreference.INSTANCE.Write(value.subtitleTrack, stream);
    }
}

/// <summary>
/// durationMs is nullable, so a missing duration reads as null rather than zero; chapters is an
/// array whose length is handled by the sequence converter.
/// </summary>
internal record MediaInfo(
    string path, 
    long? durationMs, 
    ChapterInfo[] chapters
) {
}

/**
 * @suppress
 */
internal class FfiConverterTypeMediaInfo: FfiConverterRustBuffer<MediaInfo> {
    public static FfiConverterTypeMediaInfo INSTANCE = new FfiConverterTypeMediaInfo();

    /// <summary>
    /// Decodes path, then the optional duration, then the chapter sequence.
    /// </summary>
    public override MediaInfo Read(BigEndianStream stream) {
        return new MediaInfo(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterOptionalInt64.INSTANCE.Read(stream),
                FfiConverterSequenceTypeChapterInfo.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The chapter array's size depends on its contents, so this total varies per value and has to
    /// be recomputed for each MediaInfo.
    /// </summary>
    public override int AllocationSize(MediaInfo value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.path) +
            FfiConverterOptionalInt64.INSTANCE.AllocationSize(value.durationMs) +
            FfiConverterSequenceTypeChapterInfo.INSTANCE.AllocationSize(value.chapters);
    }

    public override void Write(MediaInfo value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.path, stream);
            FfiConverterOptionalInt64.INSTANCE.Write(value.durationMs, stream);
            FfiConverterSequenceTypeChapterInfo.INSTANCE.Write(value.chapters, stream);
    }
}

/// <summary>
/// Nothing here checks that startMs does not exceed endMs; both are passed through as read.
/// </summary>
internal record MediaSegment(
    MediaSegmentKind kind, 
    long startMs, 
    long endMs, 
    MediaSegmentSource source, 
    bool finalSegment
) {
}

/**
 * @suppress
 */
internal class FfiConverterTypeMediaSegment: FfiConverterRustBuffer<MediaSegment> {
    public static FfiConverterTypeMediaSegment INSTANCE = new FfiConverterTypeMediaSegment();

    /// <summary>
    /// startMs and endMs are consecutive 64-bit reads, so their order in this list is the only
    /// thing that keeps them from swapping.
    /// </summary>
    public override MediaSegment Read(BigEndianStream stream) {
        return new MediaSegment(
                FfiConverterTypeMediaSegmentKind.INSTANCE.Read(stream),
                FfiConverterInt64.INSTANCE.Read(stream),
                FfiConverterInt64.INSTANCE.Read(stream),
                FfiConverterTypeMediaSegmentSource.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(MediaSegment value) {
        return
            FfiConverterTypeMediaSegmentKind.INSTANCE.AllocationSize(value.kind) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.startMs) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.endMs) +
            FfiConverterTypeMediaSegmentSource.INSTANCE.AllocationSize(value.source) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.finalSegment);
    }

    /// <summary>
    /// Mirrors Read: kind, start, end, source, then the finalSegment flag last.
    /// </summary>
    public override void Write(MediaSegment value, BigEndianStream stream) {
            FfiConverterTypeMediaSegmentKind.INSTANCE.Write(value.kind, stream);
            FfiConverterInt64.INSTANCE.Write(value.startMs, stream);
            FfiConverterInt64.INSTANCE.Write(value.endMs, stream);
            FfiConverterTypeMediaSegmentSource.INSTANCE.Write(value.source, stream);
            FfiConverterBoolean.INSTANCE.Write(value.finalSegment, stream);
    }
}

/// <summary>
/// headers is a string-to-string dictionary, and cacheKey may be null, encoded as an absent
/// optional.
/// </summary>
internal record MediaSource(
    string uri, 
    Dictionary<string, string> headers, 
    string? cacheKey
) {
}

/**
 * @suppress
 */
internal class FfiConverterTypeMediaSource: FfiConverterRustBuffer<MediaSource> {
    public static FfiConverterTypeMediaSource INSTANCE = new FfiConverterTypeMediaSource();

    /// <summary>
    /// uri is required and comes first, followed by the header map and then the optional cache key.
    /// </summary>
    public override MediaSource Read(BigEndianStream stream) {
        return new MediaSource(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterDictionaryStringString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(MediaSource value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.uri) +
            FfiConverterDictionaryStringString.INSTANCE.AllocationSize(value.headers) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.cacheKey);
    }

    /// <summary>
    /// The dictionary converter writes the headers before cacheKey, so Read must decode them in
    /// that same order.
    /// </summary>
    public override void Write(MediaSource value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.uri, stream);
            FfiConverterDictionaryStringString.INSTANCE.Write(value.headers, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.cacheKey, stream);
    }
}
}
