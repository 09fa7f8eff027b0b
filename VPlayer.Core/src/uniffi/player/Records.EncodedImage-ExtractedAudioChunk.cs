/*
 * Moves three records across the uniffi boundary by flattening each into a big-endian byte stream
 * and rebuilding it on the other side. Each record has a stateless singleton converter whose Read,
 * AllocationSize and Write walk the fields in one fixed order, handing each field to the converter
 * for its type. AllocationSize lets a buffer be sized before Write fills it. The field order is
 * the wire layout, so all three methods of a converter must list the same fields with the same
 * converters.
 */
#pragma warning disable 105

using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Buffers.Binary;

namespace uniffi.player {
#pragma warning disable 8625

/// <summary>
/// The component order is also the encoding order: width, then height, then the PNG bytes.
/// </summary>
internal record EncodedImage(uint width, uint height, byte[] pngBytes) {
}

class FfiConverterTypeEncodedImage: FfiConverterRustBuffer<EncodedImage> {
    public static FfiConverterTypeEncodedImage INSTANCE = new FfiConverterTypeEncodedImage();

    /// <summary>
    /// C# evaluates constructor arguments left to right, so the Reads consume the stream in
    /// declared order; swapping the two UInt32 Reads would still compile but exchange width and
    /// height.
    /// </summary>
    public override EncodedImage Read(BigEndianStream stream) {
        return new EncodedImage(
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterByteArray.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the per-field sizes; only the byte array term changes with the image, growing with the
    /// length of pngBytes.
    /// </summary>
    public override int AllocationSize(EncodedImage value) {
        return FfiConverterUInt32.INSTANCE.AllocationSize(value.width) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.height) +
            FfiConverterByteArray.INSTANCE.AllocationSize(value.pngBytes);
    }

    /// <summary>
    /// Emits the fields in the same order Read consumes them.
    /// </summary>
    public override void Write(EncodedImage value, BigEndianStream stream) {
            FfiConverterUInt32.INSTANCE.Write(value.width, stream);
            FfiConverterUInt32.INSTANCE.Write(value.height, stream);
            FfiConverterByteArray.INSTANCE.Write(value.pngBytes, stream);
    }
}




/// <summary>
/// The converter below encodes these fourteen components in exactly this sequence.
/// </summary>
internal record EnhancementActivity(UpscalerPreset requestedUpscaler, UpscalerPreset effectiveUpscaler, bool upscalerBypassedNoScale, bool upscalerBypassedRatio, bool upscalerDowngraded, bool animeRestore, bool animeRestoreBypassedHdr, float sharpenStrength, float clarityStrength, bool debandActive, DebandMode debandMode, bool chromaActive, bool chromaBypassedFormat, uint failedHooks) {
}

class FfiConverterTypeEnhancementActivity: FfiConverterRustBuffer<EnhancementActivity> {
    public static FfiConverterTypeEnhancementActivity INSTANCE = new FfiConverterTypeEnhancementActivity();

    /// <summary>
    /// Fields arrive as two UpscalerPreset values, five booleans, two floats, a boolean, a
    /// DebandMode, two booleans and a UInt32. Because neighbouring fields share types, a misordered
    /// Read still compiles but silently swaps flags, so any change here must be mirrored in
    /// AllocationSize and Write.
    /// </summary>
    public override EnhancementActivity Read(BigEndianStream stream) {
        return new EnhancementActivity(
            FfiConverterTypeUpscalerPreset.INSTANCE.Read(stream),
            FfiConverterTypeUpscalerPreset.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterFloat.INSTANCE.Read(stream),
            FfiConverterFloat.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterTypeDebandMode.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// A field added to the record but left out of this sum would make the computed size smaller
    /// than what Write emits.
    /// </summary>
    public override int AllocationSize(EnhancementActivity value) {
        return FfiConverterTypeUpscalerPreset.INSTANCE.AllocationSize(value.requestedUpscaler) +
            FfiConverterTypeUpscalerPreset.INSTANCE.AllocationSize(value.effectiveUpscaler) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.upscalerBypassedNoScale) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.upscalerBypassedRatio) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.upscalerDowngraded) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.animeRestore) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.animeRestoreBypassedHdr) +
            FfiConverterFloat.INSTANCE.AllocationSize(value.sharpenStrength) +
            FfiConverterFloat.INSTANCE.AllocationSize(value.clarityStrength) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.debandActive) +
            FfiConverterTypeDebandMode.INSTANCE.AllocationSize(value.debandMode) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.chromaActive) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.chromaBypassedFormat) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.failedHooks);
    }

    /// <summary>
    /// Order must match Read exactly, ending with failedHooks.
    /// </summary>
    public override void Write(EnhancementActivity value, BigEndianStream stream) {
            FfiConverterTypeUpscalerPreset.INSTANCE.Write(value.requestedUpscaler, stream);
            FfiConverterTypeUpscalerPreset.INSTANCE.Write(value.effectiveUpscaler, stream);
            FfiConverterBoolean.INSTANCE.Write(value.upscalerBypassedNoScale, stream);
            FfiConverterBoolean.INSTANCE.Write(value.upscalerBypassedRatio, stream);
            FfiConverterBoolean.INSTANCE.Write(value.upscalerDowngraded, stream);
            FfiConverterBoolean.INSTANCE.Write(value.animeRestore, stream);
            FfiConverterBoolean.INSTANCE.Write(value.animeRestoreBypassedHdr, stream);
            FfiConverterFloat.INSTANCE.Write(value.sharpenStrength, stream);
            FfiConverterFloat.INSTANCE.Write(value.clarityStrength, stream);
            FfiConverterBoolean.INSTANCE.Write(value.debandActive, stream);
            FfiConverterTypeDebandMode.INSTANCE.Write(value.debandMode, stream);
            FfiConverterBoolean.INSTANCE.Write(value.chromaActive, stream);
            FfiConverterBoolean.INSTANCE.Write(value.chromaBypassedFormat, stream);
            FfiConverterUInt32.INSTANCE.Write(value.failedHooks, stream);
    }
}




/// <summary>
/// The time bounds are signed 64-bit values; samples is a variable-length float sequence.
/// </summary>
internal record ExtractedAudioChunk(long startMs, long endMs, uint sampleRate, ushort channels, float[] samples) {
}

class FfiConverterTypeExtractedAudioChunk: FfiConverterRustBuffer<ExtractedAudioChunk> {
    public static FfiConverterTypeExtractedAudioChunk INSTANCE = new FfiConverterTypeExtractedAudioChunk();

    /// <summary>
    /// The fixed-width bounds, rate and channel count come first, and the variable-length samples
    /// last.
    /// </summary>
    public override ExtractedAudioChunk Read(BigEndianStream stream) {
        return new ExtractedAudioChunk(
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt16.INSTANCE.Read(stream),
            FfiConverterSequenceFloat.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Only the samples term varies between chunks; the other four fields are fixed-width.
    /// </summary>
    public override int AllocationSize(ExtractedAudioChunk value) {
        return FfiConverterInt64.INSTANCE.AllocationSize(value.startMs) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.endMs) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.sampleRate) +
            FfiConverterUInt16.INSTANCE.AllocationSize(value.channels) +
            FfiConverterSequenceFloat.INSTANCE.AllocationSize(value.samples);
    }

    /// <summary>
    /// Mirrors Read: bounds, rate, channels, then samples.
    /// </summary>
    public override void Write(ExtractedAudioChunk value, BigEndianStream stream) {
            FfiConverterInt64.INSTANCE.Write(value.startMs, stream);
            FfiConverterInt64.INSTANCE.Write(value.endMs, stream);
            FfiConverterUInt32.INSTANCE.Write(value.sampleRate, stream);
            FfiConverterUInt16.INSTANCE.Write(value.channels, stream);
            FfiConverterSequenceFloat.INSTANCE.Write(value.samples, stream);
    }
}

#pragma warning restore 8625

}
