using System.Runtime.CompilerServices;
using System.Linq;

namespace uniffi.player;


/**
 * A subtitle cue with timing, original text, and optional translation.
 */
internal record SubtitleCue(
    /**
     * Unique identifier for this cue.
     */
    ulong id,
    /**
     * Start time in milliseconds.
     */
    long startMs,
    /**
     * End time in milliseconds.
     */
    long endMs,
    /**
     * Original subtitle text.
     */
    string text,
    /**
     * Translated text, if a pipeline is active.
     */
    string? translatedText,
    /**
     * Whether this is the final (committed) version of the cue.
     * False for interim streaming results that may be revised.
     */
    bool isFinal
) {
}

/// <summary>
/// The fields are decoded positionally in declaration order. Write and AllocationSize must follow
/// the same sequence, or id, the timestamps and the text will be read from the wrong offsets.
/// </summary>
internal class FfiConverterTypeSubtitleCue: FfiConverterRustBuffer<SubtitleCue> {
    public override SubtitleCue Read(BigEndianStream stream) {
        return new SubtitleCue(
            id: FfiConverterUInt64.INSTANCE.Read(stream),
            startMs: FfiConverterInt64.INSTANCE.Read(stream),
            endMs: FfiConverterInt64.INSTANCE.Read(stream),
            text: FfiConverterString.INSTANCE.Read(stream),
            translatedText: FfiConverterOptionalString.INSTANCE.Read(stream),
            isFinal: FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The size must count every field that Write emits. The three leading integers are always 24
    /// bytes, and the two text fields and the flag add their own encoded lengths on top.
    /// </summary>
    public override int AllocationSize(SubtitleCue value) {
        return (
            FfiConverterUInt64.INSTANCE.AllocationSize(value.id) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.startMs) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.endMs) +
            FfiConverterString.INSTANCE.AllocationSize(value.text) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.translatedText) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.isFinal)
        );
    }

    public override void Write(SubtitleCue value, BigEndianStream stream) {
        FfiConverterUInt64.INSTANCE.Write(value.id, stream);
        FfiConverterInt64.INSTANCE.Write(value.startMs, stream);
        FfiConverterInt64.INSTANCE.Write(value.endMs, stream);
        // The text is encoded as a length followed by its bytes. An empty string is still written
        // and read back as empty, never as null.
        FfiConverterString.INSTANCE.Write(value.text, stream);
        // The optional encoding keeps null distinct from an empty string, so a cue with no
        // translation round-trips as null.
        FfiConverterOptionalString.INSTANCE.Write(value.translatedText, stream);
        FfiConverterBoolean.INSTANCE.Write(value.isFinal, stream);
    }
    public static FfiConverterTypeSubtitleCue INSTANCE = new FfiConverterTypeSubtitleCue();
}



/**
 * Subtitle rendering parameters that can be changed at runtime.
 */
internal record SubtitleParams(
    /**
     * Display delay in milliseconds (positive = later, negative = earlier).
     */
    long delayMs,
    /**
     * Font scale factor (1.0 = default size).
     */
    float scale,
    /**
     * Vertical position as a fraction of screen height (0.0 = top, 1.0 = bottom).
     */
    float verticalPosition,
    /**
     * Override ASS styling with these render parameters.
     */
    bool overrideAssStyle,
    /**
     * SDR reference white level in nits for HDR tone-mapping.
     * 0 = use the renderer default. Typical: 203 (ITU-R BT.2408).
     */
    float hdrReferenceWhiteNits,
    /**
     * Display delay for the secondary subtitle track, in milliseconds.
     */
    long secondaryDelayMs = 0L,
    /**
     * Font scale factor for the secondary subtitle track. Default 0.85.
     */
    float secondaryScale = 0.85f,
    /**
     * Vertical position of the secondary track, as a fraction of the
     * display height from the bottom edge. Default 0.1 puts the second
     * track just above the bottom (YouTube dual-subtitle layout); the
     * primary track sits at `verticalPosition`.
     */
    float secondaryVerticalPosition = 0.1f
) {
}

/// <summary>
/// Read, AllocationSize and Write must list the eight fields in the same order. The stream has no
/// field tags, so reordering or inserting a field in only one of them shifts every later value. The
/// defaults on the secondary fields are never used here, because Read always takes all eight values
/// from the stream. The native side must therefore always send them.
/// </summary>
internal class FfiConverterTypeSubtitleParams: FfiConverterRustBuffer<SubtitleParams> {
    public override SubtitleParams Read(BigEndianStream stream) {
        return new SubtitleParams(
            delayMs: FfiConverterInt64.INSTANCE.Read(stream),
            scale: FfiConverterFloat.INSTANCE.Read(stream),
            verticalPosition: FfiConverterFloat.INSTANCE.Read(stream),
            overrideAssStyle: FfiConverterBoolean.INSTANCE.Read(stream),
            hdrReferenceWhiteNits: FfiConverterFloat.INSTANCE.Read(stream),
            secondaryDelayMs: FfiConverterInt64.INSTANCE.Read(stream),
            secondaryScale: FfiConverterFloat.INSTANCE.Read(stream),
            secondaryVerticalPosition: FfiConverterFloat.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Every field is fixed-width: 8 + 4 + 4 + 1 + 4 + 8 + 4 + 4 = 37 bytes for any value. A field
    /// added to Write but not here would leave the buffer too small.
    /// </summary>
    public override int AllocationSize(SubtitleParams value) {
        return (
            FfiConverterInt64.INSTANCE.AllocationSize(value.delayMs) +
            FfiConverterFloat.INSTANCE.AllocationSize(value.scale) +
            FfiConverterFloat.INSTANCE.AllocationSize(value.verticalPosition) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.overrideAssStyle) +
            FfiConverterFloat.INSTANCE.AllocationSize(value.hdrReferenceWhiteNits) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.secondaryDelayMs) +
            FfiConverterFloat.INSTANCE.AllocationSize(value.secondaryScale) +
            FfiConverterFloat.INSTANCE.AllocationSize(value.secondaryVerticalPosition)
        );
    }

    public override void Write(SubtitleParams value, BigEndianStream stream) {
        FfiConverterInt64.INSTANCE.Write(value.delayMs, stream);
        FfiConverterFloat.INSTANCE.Write(value.scale, stream);
        FfiConverterFloat.INSTANCE.Write(value.verticalPosition, stream);
        FfiConverterBoolean.INSTANCE.Write(value.overrideAssStyle, stream);
        FfiConverterFloat.INSTANCE.Write(value.hdrReferenceWhiteNits, stream);
        FfiConverterInt64.INSTANCE.Write(value.secondaryDelayMs, stream);
        FfiConverterFloat.INSTANCE.Write(value.secondaryScale, stream);
        FfiConverterFloat.INSTANCE.Write(value.secondaryVerticalPosition, stream);
    }
    public static FfiConverterTypeSubtitleParams INSTANCE = new FfiConverterTypeSubtitleParams();
}



/// <summary>
/// Four unsigned 64-bit counters with no optional parts. Every value encodes to exactly 32 bytes.
/// </summary>
internal record SyncChanges(
    ulong progress,
    ulong glossary,
    ulong publishedProgress,
    ulong publishedGlossary
) {
}

/// <summary>
/// The counters are positional. Swapping progress with publishedProgress here, or in Write, would
/// silently exchange the values without any decoding error.
/// </summary>
internal class FfiConverterTypeSyncChanges: FfiConverterRustBuffer<SyncChanges> {
    public override SyncChanges Read(BigEndianStream stream) {
        return new SyncChanges(
            progress: FfiConverterUInt64.INSTANCE.Read(stream),
            glossary: FfiConverterUInt64.INSTANCE.Read(stream),
            publishedProgress: FfiConverterUInt64.INSTANCE.Read(stream),
            publishedGlossary: FfiConverterUInt64.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(SyncChanges value) {
        return (
            FfiConverterUInt64.INSTANCE.AllocationSize(value.progress) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.glossary) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.publishedProgress) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.publishedGlossary)
        );
    }

    public override void Write(SyncChanges value, BigEndianStream stream) {
        FfiConverterUInt64.INSTANCE.Write(value.progress, stream);
        FfiConverterUInt64.INSTANCE.Write(value.glossary, stream);
        FfiConverterUInt64.INSTANCE.Write(value.publishedProgress, stream);
        FfiConverterUInt64.INSTANCE.Write(value.publishedGlossary, stream);
    }
    public static FfiConverterTypeSyncChanges INSTANCE = new FfiConverterTypeSyncChanges();
}



/**
 * Replicated server identity for desktop clients.
 *
 * TypeScript and native hosts own transport/auth and pass this metadata into
 * the shared sync commands so Rust can derive the blocking route surface
 * without reimplementing the IPC-era identity ladder.
 */
internal record SyncServerIdentity(
    string localIdentity,
    string kind,
    string serverId,
    string itemId,
    string? seriesId,
    string glossaryScope
) {
}

/// <summary>
/// Five required strings and one optional one, decoded in declaration order. Because the strings
/// are variable-length, one field read out of order misaligns everything after it.
/// </summary>
internal class FfiConverterTypeSyncServerIdentity: FfiConverterRustBuffer<SyncServerIdentity> {
    public override SyncServerIdentity Read(BigEndianStream stream) {
        return new SyncServerIdentity(
            localIdentity: FfiConverterString.INSTANCE.Read(stream),
            kind: FfiConverterString.INSTANCE.Read(stream),
            serverId: FfiConverterString.INSTANCE.Read(stream),
            itemId: FfiConverterString.INSTANCE.Read(stream),
            seriesId: FfiConverterOptionalString.INSTANCE.Read(stream),
            glossaryScope: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(SyncServerIdentity value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.localIdentity) +
            FfiConverterString.INSTANCE.AllocationSize(value.kind) +
            FfiConverterString.INSTANCE.AllocationSize(value.serverId) +
            FfiConverterString.INSTANCE.AllocationSize(value.itemId) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.seriesId) +
            FfiConverterString.INSTANCE.AllocationSize(value.glossaryScope)
        );
    }

    public override void Write(SyncServerIdentity value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.localIdentity, stream);
        FfiConverterString.INSTANCE.Write(value.kind, stream);
        FfiConverterString.INSTANCE.Write(value.serverId, stream);
        FfiConverterString.INSTANCE.Write(value.itemId, stream);
        // seriesId is the only field that may be null. glossaryScope follows it, so the optional
        // encoding must be used in all three methods to keep glossaryScope aligned.
        FfiConverterOptionalString.INSTANCE.Write(value.seriesId, stream);
        FfiConverterString.INSTANCE.Write(value.glossaryScope, stream);
    }
    public static FfiConverterTypeSyncServerIdentity INSTANCE = new FfiConverterTypeSyncServerIdentity();
}
