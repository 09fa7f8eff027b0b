namespace uniffi.player;

using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;


// This record represents a single entry in a given scope's glossary.
record GlossaryEntry(
    // Unique identifier, assigned by the core. 
    long id,
    // What group, this glossary entry belongs to.
    // This is an opaque string from the point of view of the core.
    // plugins use this to specify which entries to fetch when processing a line of text.
    // If a glossary entry should belong to multiple groups, it should be added multiple times to the glossary.
    string scopeKey,
    // The source of this glossary entry, as in the word in speech.
    string source,
    // The target to translate this sentence to.
    string target,
    // whether, this entry is currently enabled or not.
    bool enabled,
    // The time when this entry was last updated in milliseconds.
    long updatedMs
) {}

/**
 * @suppress
 */
class FfiConverterTypeGlossaryEntry: FfiConverterRustBuffer<GlossaryEntry> {
    public static FfiConverterTypeGlossaryEntry INSTANCE = new FfiConverterTypeGlossaryEntry();

    public override GlossaryEntry Read(BigEndianStream stream) {
        // Named arguments are evaluated in the order written here, not parameter order, so each
        // line consumes the next bytes of the stream; reordering lines misaligns every later
        // field.
        return new GlossaryEntry(
            id: FfiConverterInt64.INSTANCE.Read(stream),
            scopeKey: FfiConverterString.INSTANCE.Read(stream),
            source: FfiConverterString.INSTANCE.Read(stream),
            target: FfiConverterString.INSTANCE.Read(stream),
            enabled: FfiConverterBoolean.INSTANCE.Read(stream),
            updatedMs: FfiConverterInt64.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// This must count every field Write emits, because the buffer is sized from this sum; a field
    /// written but not counted leaves the buffer too small. The fixed part is 8 + 1 + 8 = 17 bytes
    /// for id, enabled and updatedMs, plus whatever the three string converters report.
    /// </summary>
    public override int AllocationSize(GlossaryEntry value) {
        return 
            FfiConverterInt64.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.scopeKey) +
            FfiConverterString.INSTANCE.AllocationSize(value.source) +
            FfiConverterString.INSTANCE.AllocationSize(value.target) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.enabled) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.updatedMs);
    }

    /// <summary>
    /// Fields go out in declaration order with no names or tags, so this order must match Read and
    /// the core's layout exactly. Swapping two same-typed fields such as source and target would
    /// not fail; it would silently exchange their values.
    /// </summary>
    public override void Write(GlossaryEntry value, BigEndianStream stream) {
        FfiConverterInt64.INSTANCE.Write(value.id, stream);
        FfiConverterString.INSTANCE.Write(value.scopeKey, stream);
        FfiConverterString.INSTANCE.Write(value.source, stream);
        FfiConverterString.INSTANCE.Write(value.target, stream);
        FfiConverterBoolean.INSTANCE.Write(value.enabled, stream);
        FfiConverterInt64.INSTANCE.Write(value.updatedMs, stream);
    }
}



// This record describes the duration and the tracks of a media item.
record HeadlessMediaInfo(
    // the duration of the item measured in milliseconds. This needs to be optional because
    // media may not be loaded yet, and therefore the duration may not be known.
    long? durationMs,
    // A sequence of audio tracks that are compatible with the native player.
    HeadlessMediaTrack[] audio,
    // A sequence of text tracks that are compatible with the native player.
    HeadlessMediaTrack[] text
) {}

/**
 * @suppress
 */
class FfiConverterTypeHeadlessMediaInfo: FfiConverterRustBuffer<HeadlessMediaInfo> {
    public static FfiConverterTypeHeadlessMediaInfo INSTANCE = new FfiConverterTypeHeadlessMediaInfo();

    public override HeadlessMediaInfo Read(BigEndianStream stream) {
        return new HeadlessMediaInfo(
            durationMs: FfiConverterOptionalInt64.INSTANCE.Read(stream),
            audio: FfiConverterSequenceTypeHeadlessMediaTrack.INSTANCE.Read(stream),
            text: FfiConverterSequenceTypeHeadlessMediaTrack.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(HeadlessMediaInfo value) {
        return 
            FfiConverterOptionalInt64.INSTANCE.AllocationSize(value.durationMs) +
            FfiConverterSequenceTypeHeadlessMediaTrack.INSTANCE.AllocationSize(value.audio) +
            FfiConverterSequenceTypeHeadlessMediaTrack.INSTANCE.AllocationSize(value.text);
    }

    public override void Write(HeadlessMediaInfo value, BigEndianStream stream) {
        // A null duration is encoded as absent rather than as a sentinel number, so zero stays a
        // valid known duration.
        FfiConverterOptionalInt64.INSTANCE.Write(value.durationMs, stream);
        // Audio and text share one sequence type and per-track layout; only their position tells
        // them apart, so swapping these two lines swaps the track lists.
        FfiConverterSequenceTypeHeadlessMediaTrack.INSTANCE.Write(value.audio, stream);
        FfiConverterSequenceTypeHeadlessMediaTrack.INSTANCE.Write(value.text, stream);
    }
}



// A headless media track.
record HeadlessMediaTrack(
    // The id of the track (used for selection)
    long id,
    // The title of the track.
    string label,
    // The (optional) language of the track.
    string? language,
    // Whether the track is the default track.
    bool isDefault,
    // Compatible sidecar path (.srt, etc.)
    string? sidecarPath,
    // A string with the codec of the track (e.g. "hevc", "h264", "aac")
    string codec
) {}

/**
 * @suppress
 */
class FfiConverterTypeHeadlessMediaTrack: FfiConverterRustBuffer<HeadlessMediaTrack> {
    public static FfiConverterTypeHeadlessMediaTrack INSTANCE = new FfiConverterTypeHeadlessMediaTrack();

    /// <summary>
    /// language and sidecarPath may be null, while label and codec are always present strings; the
    /// optional converters must stay on exactly those two fields or the layout shifts.
    /// </summary>
    public override HeadlessMediaTrack Read(BigEndianStream stream) {
        return new HeadlessMediaTrack(
            id: FfiConverterInt64.INSTANCE.Read(stream),
            label: FfiConverterString.INSTANCE.Read(stream),
            language: FfiConverterOptionalString.INSTANCE.Read(stream),
            isDefault: FfiConverterBoolean.INSTANCE.Read(stream),
            sidecarPath: FfiConverterOptionalString.INSTANCE.Read(stream),
            codec: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(HeadlessMediaTrack value) {
        return 
            FfiConverterInt64.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.label) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.language) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.isDefault) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.sidecarPath) +
            FfiConverterString.INSTANCE.AllocationSize(value.codec);
    }

    public override void Write(HeadlessMediaTrack value, BigEndianStream stream) {
        FfiConverterInt64.INSTANCE.Write(value.id, stream);
        FfiConverterString.INSTANCE.Write(value.label, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.language, stream);
        FfiConverterBoolean.INSTANCE.Write(value.isDefault, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.sidecarPath, stream);
        FfiConverterString.INSTANCE.Write(value.codec, stream);
    }
}



// This record captures a HistoryItem.
record HistoryItem(
    // The progress of the history item.
    WatchProgressRecord progress,
    // The time when the progress was updated
    long updatedMs
) {}

/**
 * @suppress
 */
class FfiConverterTypeHistoryItem: FfiConverterRustBuffer<HistoryItem> {
    public static FfiConverterTypeHistoryItem INSTANCE = new FfiConverterTypeHistoryItem();

    public override HistoryItem Read(BigEndianStream stream) {
        return new HistoryItem(
            progress: FfiConverterTypeWatchProgressRecord.INSTANCE.Read(stream),
            updatedMs: FfiConverterInt64.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The size is whatever progress needs plus 8 bytes for updatedMs.
    /// </summary>
    public override int AllocationSize(HistoryItem value) {
        return 
            FfiConverterTypeWatchProgressRecord.INSTANCE.AllocationSize(value.progress) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.updatedMs);
    }

    /// <summary>
    /// progress is written first through its own converter, so any change to WatchProgressRecord's
    /// layout moves where updatedMs is found.
    /// </summary>
    public override void Write(HistoryItem value, BigEndianStream stream) {
        FfiConverterTypeWatchProgressRecord.INSTANCE.Write(value.progress, stream);
        FfiConverterInt64.INSTANCE.Write(value.updatedMs, stream);
    }
}



// This record captures a folder in the library.
record LibraryFolder(
    // The id of the folder.
    long id,
    // The full path of the folder.
    string path,
    // If present, this folder is managed by the OS,
    // and this is the bookmark data for it
    byte[]? bookmark
) {}

/**
 * @suppress
 */
class FfiConverterTypeLibraryFolder: FfiConverterRustBuffer<LibraryFolder> {
    public static FfiConverterTypeLibraryFolder INSTANCE = new FfiConverterTypeLibraryFolder();

    public override LibraryFolder Read(BigEndianStream stream) {
        return new LibraryFolder(
            id: FfiConverterInt64.INSTANCE.Read(stream),
            path: FfiConverterString.INSTANCE.Read(stream),
            bookmark: FfiConverterOptionalByteArray.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(LibraryFolder value) {
        return 
            FfiConverterInt64.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.path) +
            FfiConverterOptionalByteArray.INSTANCE.AllocationSize(value.bookmark);
    }

    public override void Write(LibraryFolder value, BigEndianStream stream) {
        FfiConverterInt64.INSTANCE.Write(value.id, stream);
        FfiConverterString.INSTANCE.Write(value.path, stream);
        // Null and an empty array are encoded differently, so an empty bookmark still reads back
        // as present rather than as an unmanaged folder.
        FfiConverterOptionalByteArray.INSTANCE.Write(value.bookmark, stream);
    }
}
