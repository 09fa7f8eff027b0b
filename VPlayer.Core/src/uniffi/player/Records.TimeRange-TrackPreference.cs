namespace uniffi.player;

using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;

/// <summary>
/// An inclusive-exclusive time range relative to the start of the source.
/// </summary>
record TimeRange(
    /// <summary>
    /// Inclusive start.
    /// </summary>
    long startMs,
    /// <summary>
    /// Exclusive end.
    /// </summary>
    long endMs
) {
}

/// <summary>
/// Converts TimeRange to and from the engine buffer as two 64-bit integers, start then end, so each
/// range always takes the same size.
/// </summary>
internal class FfiConverterTypeTimeRange: FfiConverterRustBuffer<TimeRange> {
    public static FfiConverterTypeTimeRange INSTANCE = new FfiConverterTypeTimeRange();

    /// <summary>
    /// Named arguments are evaluated in the order written, so this list sets the read order and
    /// must match Write.
    /// </summary>
    public override TimeRange Read(BigEndianStream stream) {
        return new TimeRange(
            startMs: FfiConverterInt64.INSTANCE.Read(stream),
            endMs: FfiConverterInt64.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Must sum exactly the fields Write emits, or the buffer is sized wrong for the write.
    /// </summary>
    public override int AllocationSize(TimeRange value) {
        return (
            FfiConverterInt64.INSTANCE.AllocationSize(value.startMs) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.endMs)
        );
    }

    /// <summary>
    /// Both fields are Int64, so swapping these writes would go unnoticed and silently swap start
    /// and end on the engine side.
    /// </summary>
    public override void Write(TimeRange value, BigEndianStream stream) {
        FfiConverterInt64.INSTANCE.Write(value.startMs, stream);
        FfiConverterInt64.INSTANCE.Write(value.endMs, stream);
    }
}



/// <summary>
/// A single selectable audio or subtitle track.
///
/// On the ExoPlayer path ids are canonical ExoPlayer group/track indices sent
/// verbatim. On the mpv path they are opaque VPlayer ids that the bridge maps
/// back to an mpv id — platforms must never reinterpret them.
/// </summary>
record TrackInfo(
    /// <summary>
    /// Stable identifier used for selection calls.
    /// </summary>
    long id,
    /// <summary>
    /// Audio or subtitle.
    /// </summary>
    TrackKind kind,
    /// <summary>
    /// Where the track comes from.
    /// </summary>
    TrackSource source,
    /// <summary>
    /// Human-readable label for the picker.
    /// </summary>
    string label, 
    /// <summary>
    /// BCP-47 language tag when known.
    /// </summary>
    string? language,
    /// <summary>
    /// Codec identifier (for example `mp4a.40.2` or `hvc1.1.6.L120.90`).
    /// </summary>
    string codec, 
    /// <summary>
    /// Whether this track is currently selected.
    /// </summary>
    bool selected, 
    /// <summary>
    /// Whether the stream marks this track as default.
    /// </summary>
    bool isDefault = false
) {
}

/// <summary>
/// TrackInfo has eight fields in a fixed order. Read, AllocationSize and Write must all keep that
/// order.
/// </summary>
internal class FfiConverterTypeTrackInfo: FfiConverterRustBuffer<TrackInfo> {
    public static FfiConverterTypeTrackInfo INSTANCE = new FfiConverterTypeTrackInfo();

    /// <summary>
    /// This argument list, not the record's parameter order, decides the read sequence.
    /// </summary>
    public override TrackInfo Read(BigEndianStream stream) {
        return new TrackInfo(
            id: FfiConverterInt64.INSTANCE.Read(stream),
            kind: FfiConverterTypeTrackKind.INSTANCE.Read(stream),
            source: FfiConverterTypeTrackSource.INSTANCE.Read(stream),
            label: FfiConverterString.INSTANCE.Read(stream),
            language: FfiConverterOptionalString.INSTANCE.Read(stream),
            codec: FfiConverterString.INSTANCE.Read(stream),
            selected: FfiConverterBoolean.INSTANCE.Read(stream),
            isDefault: FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Label and codec vary in length and language may be null, so the size differs per track.
    /// </summary>
    public override int AllocationSize(TrackInfo value) {
        return (
            FfiConverterInt64.INSTANCE.AllocationSize(value.id) +
            FfiConverterTypeTrackKind.INSTANCE.AllocationSize(value.kind) +
            FfiConverterTypeTrackSource.INSTANCE.AllocationSize(value.source) +
            FfiConverterString.INSTANCE.AllocationSize(value.label) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.language) +
            FfiConverterString.INSTANCE.AllocationSize(value.codec) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.selected) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.isDefault)
        );
    }

    public override void Write(TrackInfo value, BigEndianStream stream) {
        FfiConverterInt64.INSTANCE.Write(value.id, stream);
        FfiConverterTypeTrackKind.INSTANCE.Write(value.kind, stream);
        FfiConverterTypeTrackSource.INSTANCE.Write(value.source, stream);
        FfiConverterString.INSTANCE.Write(value.label, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.language, stream);
        FfiConverterString.INSTANCE.Write(value.codec, stream);
        // Selected and isDefault are both booleans, so swapping these lines would corrupt the
        // flags without any error.
        FfiConverterBoolean.INSTANCE.Write(value.selected, stream);
        // IsDefault is always written. Its C# default of false only spares C# callers, and the
        // engine still expects the field.
        FfiConverterBoolean.INSTANCE.Write(value.isDefault, stream);
    }
}



/// <summary>
/// A preferred track to auto-select when new tracks arrive.
/// </summary>
record TrackPreference(
    /// <summary>
    /// BCP-47 language tag to match.
    /// </summary>
    string? language,
    /// <summary>
    /// Title substring to match (case-insensitive).
    /// </summary>
    string title,
    /// <summary>
    /// Codec name to match (for example `aac` or `hevc`).
    /// </summary>
    string? codec = null,
    /// <summary>
    /// Source stream index. Reserved; group-based matching is authoritative.
    /// </summary>
    long? streamIndex = null
) {
}

internal class FfiConverterTypeTrackPreference: FfiConverterRustBuffer<TrackPreference> {
    public static FfiConverterTypeTrackPreference INSTANCE = new FfiConverterTypeTrackPreference();

    /// <summary>
    /// Codec and streamIndex are always read, because the buffer carries them whether or not they
    /// hold a value.
    /// </summary>
    public override TrackPreference Read(BigEndianStream stream) {
        return new TrackPreference(
            language: FfiConverterOptionalString.INSTANCE.Read(stream),
            title: FfiConverterString.INSTANCE.Read(stream),
            codec: FfiConverterOptionalString.INSTANCE.Read(stream),
            streamIndex: FfiConverterOptionalInt64.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(TrackPreference value) {
        return (
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.language) +
            FfiConverterString.INSTANCE.AllocationSize(value.title) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.codec) +
            FfiConverterOptionalInt64.INSTANCE.AllocationSize(value.streamIndex)
        );
    }

    public override void Write(TrackPreference value, BigEndianStream stream) {
        FfiConverterOptionalString.INSTANCE.Write(value.language, stream);
        FfiConverterString.INSTANCE.Write(value.title, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.codec, stream);
        // StreamIndex is written even when null, so the engine always reads the same four fields.
        FfiConverterOptionalInt64.INSTANCE.Write(value.streamIndex, stream);
    }
}
