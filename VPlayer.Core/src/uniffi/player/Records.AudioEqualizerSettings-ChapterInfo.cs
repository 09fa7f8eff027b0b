/*
 * Defines four immutable records that the player passes across the native boundary and, for each,
 * a converter that packs it into a library buffer. Each converter writes the fields in declaration
 * order with the primitive converters, AllocationSize adds up their sizes so LowerIntoRustBuffer
 * can allocate once, and Read rebuilds the record in the same order. Lifting is all-or-nothing:
 * the shared base frees the buffer afterwards and rejects any bytes left over, so a mismatch
 * between the three methods usually shows up as an exception rather than a wrong record.
 */
#pragma warning disable 419,472,612,1573

using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace uniffi.player {
/// <summary>
/// Record equality compares bandsDb by reference, so two settings with equal band values in
/// different arrays are not equal.
/// </summary>
internal record AudioEqualizerSettings {
    public bool enabled { get; init; }
    /// <summary>
    /// The constructor stores the caller's array itself, so later changes to that array show
    /// through this record and through any copy made with a with expression.
    /// </summary>
    public float[] bandsDb { get; init; }
    public bool dialogueBoost { get; init; }

    /// <summary>
    /// Takes every field positionally with no checks; a null bandsDb is kept until Write hands it
    /// to the sequence converter.
    /// </summary>
    public AudioEqualizerSettings(bool enabled, float[] bandsDb, bool dialogueBoost) {
        this.enabled = enabled;
        this.bandsDb = bandsDb;
        this.dialogueBoost = dialogueBoost;
    }

    /// <summary>
    /// Lets callers write var (enabled, bands, boost) = settings; bands is the same array the
    /// record holds.
    /// </summary>
    public void Deconstruct(out bool enabled, out float[] bandsDb, out bool dialogueBoost) {
        enabled = this.enabled;
        bandsDb = this.bandsDb;
        dialogueBoost = this.dialogueBoost;
    }
}
/// <summary>
/// One shared instance serves all calls; it keeps no state between them.
/// </summary>
class FfiConverterTypeAudioEqualizerSettings: FfiConverterRustBuffer<AudioEqualizerSettings> {
    public static FfiConverterTypeAudioEqualizerSettings INSTANCE = new FfiConverterTypeAudioEqualizerSettings();

    public override AudioEqualizerSettings Read(BigEndianStream stream) {
        // C# evaluates arguments left to right, so these reads follow the same field order as
        // Write. Reordering any field in one method means reordering it in Read, Write and
        // AllocationSize.
        return new AudioEqualizerSettings(
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterSequenceFloat.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(AudioEqualizerSettings value) {
        // Must equal the bytes Write emits, because it sizes the buffer before writing.
        return FfiConverterBoolean.INSTANCE.AllocationSize(value.enabled) +
            FfiConverterSequenceFloat.INSTANCE.AllocationSize(value.bandsDb) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.dialogueBoost);
    }

    /// <summary>
    /// The two bools take one byte each, around the band sequence, in the order Read expects.
    /// </summary>
    public override void Write(AudioEqualizerSettings value, BigEndianStream stream) {
        FfiConverterBoolean.INSTANCE.Write(value.enabled, stream);
        FfiConverterSequenceFloat.INSTANCE.Write(value.bandsDb, stream);
        FfiConverterBoolean.INSTANCE.Write(value.dialogueBoost, stream);
    }
}
/// <summary>
/// Every value is stored as passed; volume and delayMs are not clamped or checked here.
/// </summary>
internal record AudioParams {
    public float volume { get; init; }
    public bool muted { get; init; }
    /// <summary>
    /// Signed 64-bit, so the type admits negative values, and Write passes them on unchanged.
    /// </summary>
    public long delayMs { get; init; }
    public bool drcEnabled { get; init; }

    public AudioParams(float volume, bool muted, long delayMs, bool drcEnabled) {
        this.volume = volume;
        this.muted = muted;
        this.delayMs = delayMs;
        this.drcEnabled = drcEnabled;
    }

    public void Deconstruct(out float volume, out bool muted, out long delayMs, out bool drcEnabled) {
        volume = this.volume;
        muted = this.muted;
        delayMs = this.delayMs;
        drcEnabled = this.drcEnabled;
    }
}
class FfiConverterTypeAudioParams: FfiConverterRustBuffer<AudioParams> {
    public static FfiConverterTypeAudioParams INSTANCE = new FfiConverterTypeAudioParams();

    public override AudioParams Read(BigEndianStream stream) {
        // The read order must match Write exactly, because the fields carry no tags. A float and
        // an Int64 read out of order would misread every later field.
        return new AudioParams(
            FfiConverterFloat.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Always 14 bytes: float 4 + bool 1 + Int64 8 + bool 1, with no padding between them.
    /// </summary>
    public override int AllocationSize(AudioParams value) {
        return FfiConverterFloat.INSTANCE.AllocationSize(value.volume) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.muted) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.delayMs) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.drcEnabled);
    }

    public override void Write(AudioParams value, BigEndianStream stream) {
        // The float goes as its 32-bit pattern, so NaN and negative zero survive the round trip.
        FfiConverterFloat.INSTANCE.Write(value.volume, stream);
        FfiConverterBoolean.INSTANCE.Write(value.muted, stream);
        FfiConverterInt64.INSTANCE.Write(value.delayMs, stream);
        FfiConverterBoolean.INSTANCE.Write(value.drcEnabled, stream);
    }
}
internal record CacheConfig {
    /// <summary>
    /// Null is kept distinct from every string value by the optional converter, including on the
    /// way back through Read.
    /// </summary>
    public string? directory { get; init; }
    public ulong maxDiskBytes { get; init; }
    public ulong maxMemoryBytes { get; init; }
    /// <summary>
    /// blockSizeBytes and prefetchBlocks are 32-bit and the two limits 64-bit, and the converters
    /// keep those widths on both sides.
    /// </summary>
    public uint blockSizeBytes { get; init; }
    public uint prefetchBlocks { get; init; }

    public CacheConfig(string? directory, ulong maxDiskBytes, ulong maxMemoryBytes, uint blockSizeBytes, uint prefetchBlocks) {
        this.directory = directory;
        this.maxDiskBytes = maxDiskBytes;
        this.maxMemoryBytes = maxMemoryBytes;
        this.blockSizeBytes = blockSizeBytes;
        this.prefetchBlocks = prefetchBlocks;
    }

    public void Deconstruct(out string? directory, out ulong maxDiskBytes, out ulong maxMemoryBytes, out uint blockSizeBytes, out uint prefetchBlocks) {
        directory = this.directory;
        maxDiskBytes = this.maxDiskBytes;
        maxMemoryBytes = this.maxMemoryBytes;
        blockSizeBytes = this.blockSizeBytes;
        prefetchBlocks = this.prefetchBlocks;
    }
}
class FfiConverterTypeCacheConfig: FfiConverterRustBuffer<CacheConfig> {
    public static FfiConverterTypeCacheConfig INSTANCE = new FfiConverterTypeCacheConfig();

    /// <summary>
    /// Field order is directory, then both byte limits, then the two 32-bit values. It must stay
    /// the same as in Write and AllocationSize.
    /// </summary>
    public override CacheConfig Read(BigEndianStream stream) {
        return new CacheConfig(
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The four numbers take 8 + 8 + 4 + 4 = 24 bytes; the rest depends on whether directory is
    /// null and on its UTF-8 length.
    /// </summary>
    public override int AllocationSize(CacheConfig value) {
        return FfiConverterOptionalString.INSTANCE.AllocationSize(value.directory) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.maxDiskBytes) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.maxMemoryBytes) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.blockSizeBytes) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.prefetchBlocks);
    }

    public override void Write(CacheConfig value, BigEndianStream stream) {
        // A null directory is written as an absent optional, not as an empty string.
        FfiConverterOptionalString.INSTANCE.Write(value.directory, stream);
        // Disk limit before memory limit; swapping these two lines without Read would exchange the
        // values silently, since both are UInt64 and no exception would follow.
        FfiConverterUInt64.INSTANCE.Write(value.maxDiskBytes, stream);
        FfiConverterUInt64.INSTANCE.Write(value.maxMemoryBytes, stream);
        FfiConverterUInt32.INSTANCE.Write(value.blockSizeBytes, stream);
        FfiConverterUInt32.INSTANCE.Write(value.prefetchBlocks, stream);
    }
}
internal record ChapterInfo {
    public long id { get; init; }
    /// <summary>
    /// Must not be null: AllocationSize and Write both hand it to Encoding.UTF8, which throws
    /// ArgumentNullException on null.
    /// </summary>
    public string title { get; init; }
    public long startMs { get; init; }
    public long endMs { get; init; }

    /// <summary>
    /// Stores the values as passed; startMs and endMs are not compared, so an endMs before startMs
    /// is kept as is.
    /// </summary>
    public ChapterInfo(long id, string title, long startMs, long endMs) {
        this.id = id;
        this.title = title;
        this.startMs = startMs;
        this.endMs = endMs;
    }

    public void Deconstruct(out long id, out string title, out long startMs, out long endMs) {
        id = this.id;
        title = this.title;
        startMs = this.startMs;
        endMs = this.endMs;
    }
}
class FfiConverterTypeChapterInfo: FfiConverterRustBuffer<ChapterInfo> {
    public static FfiConverterTypeChapterInfo INSTANCE = new FfiConverterTypeChapterInfo();

    public override ChapterInfo Read(BigEndianStream stream) {
        // title is the only variable-length field. Its size is added in AllocationSize so the
        // buffer fits the string plus the three fixed 64-bit fields.
        return new ChapterInfo(
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Example: a title of Intro is 5 UTF-8 bytes, so the string takes 4 + 5 = 9 and the record 8 +
    /// 9 + 8 + 8 = 33 bytes.
    /// </summary>
    public override int AllocationSize(ChapterInfo value) {
        return FfiConverterInt64.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.title) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.startMs) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.endMs);
    }

    /// <summary>
    /// The title's length prefix is written before its bytes, which is how Read knows where startMs
    /// begins.
    /// </summary>
    public override void Write(ChapterInfo value, BigEndianStream stream) {
        FfiConverterInt64.INSTANCE.Write(value.id, stream);
        FfiConverterString.INSTANCE.Write(value.title, stream);
        FfiConverterInt64.INSTANCE.Write(value.startMs, stream);
        FfiConverterInt64.INSTANCE.Write(value.endMs, stream);
    }
}
}
