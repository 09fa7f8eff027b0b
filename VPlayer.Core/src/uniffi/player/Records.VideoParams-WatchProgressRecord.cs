/*
 * Defines value records that mirror Rust structs, plus a converter that moves VideoParams across
 * the foreign-function boundary through a big-endian byte stream. The converter reads, sizes and
 * writes twenty-one fields in one fixed wire order. It hands each field to that field type's
 * shared converter instance, so Read, AllocationSize and Write must list the fields identically
 * and match the Rust side. The wire order differs from the record's parameter order, where
 * defaulted parameters trail. Record equality compares customShaders by array reference, so two
 * VideoParams holding equal shader contents in distinct arrays are unequal.
 */
using System;

namespace uniffi.player {
    // Same content as the Rust struct with the same name.
    internal record VideoParams(
        bool hardwareDecode,
        QualityPreset qualityPreset,
        ToneMappingMode toneMapping,
        ColorManagementMode colorManagement,
        bool deinterlace,
        float brightness,
        float contrast,
        float saturation,
        float gamma,
        float hue,
        AspectMode aspectMode,
        UpscalerPreset upscalerPreset,
        DebandMode debandMode,
        CustomShaderSource[] customShaders,
        int rotationDegrees = 0,
        bool mirrorHorizontal = false,
        bool mirrorVertical = false,
        float sharpenStrength = 0f,
        float clarityStrength = 0f,
        bool chromaEnhance = false,
        float? compareSplit = null): IEquatable<VideoParams> {
    }

    /// <summary>
    /// Serializes VideoParams by chaining per-field converters over a single stream, where each
    /// Read or Write advances the stream position for the next field.
    /// </summary>
    internal class FfiConverterTypeVideoParams : FfiConverterRustBuffer<VideoParams> {
        /// <summary>
        /// Shared instance used wherever a VideoParams is encoded or decoded, including by other
        /// converters that nest this type.
        /// </summary>
        public static FfiConverterTypeVideoParams INSTANCE = new FfiConverterTypeVideoParams();

        public override VideoParams Read(BigEndianStream stream) {
            // C# evaluates named arguments left to right as written, so the stream is consumed in
            // wire order, for example rotationDegrees straight after aspectMode, not in
            // constructor order. Moving an argument here shifts which bytes every later field
            // receives.
            return new VideoParams(hardwareDecode: FfiConverterBoolean.INSTANCE.Read(stream), qualityPreset: FfiConverterTypeQualityPreset.INSTANCE.Read(stream), toneMapping: FfiConverterTypeToneMappingMode.INSTANCE.Read(stream), colorManagement: FfiConverterTypeColorManagementMode.INSTANCE.Read(stream), deinterlace: FfiConverterBoolean.INSTANCE.Read(stream), brightness: FfiConverterFloat.INSTANCE.Read(stream), contrast: FfiConverterFloat.INSTANCE.Read(stream), saturation: FfiConverterFloat.INSTANCE.Read(stream), gamma: FfiConverterFloat.INSTANCE.Read(stream), hue: FfiConverterFloat.INSTANCE.Read(stream), aspectMode: FfiConverterTypeAspectMode.INSTANCE.Read(stream), rotationDegrees: FfiConverterInt32.INSTANCE.Read(stream), mirrorHorizontal: FfiConverterBoolean.INSTANCE.Read(stream), mirrorVertical: FfiConverterBoolean.INSTANCE.Read(stream), upscalerPreset: FfiConverterTypeUpscalerPreset.INSTANCE.Read(stream), sharpenStrength: FfiConverterFloat.INSTANCE.Read(stream), clarityStrength: FfiConverterFloat.INSTANCE.Read(stream), debandMode: FfiConverterTypeDebandMode.INSTANCE.Read(stream), chromaEnhance: FfiConverterBoolean.INSTANCE.Read(stream), compareSplit: FfiConverterOptionalFloat.INSTANCE.Read(stream), customShaders: FfiConverterSequenceTypeCustomShaderSource.INSTANCE.Read(stream));
        }

        public override int AllocationSize(VideoParams value) {
            // Total encoded size is the sum of each field's size in the same order Write uses.
            // Fixed-width fields contribute constant sizes, while compareSplit and customShaders
            // vary with presence and array length.
            return (
                FfiConverterBoolean.INSTANCE.AllocationSize(value.hardwareDecode) +
                FfiConverterTypeQualityPreset.INSTANCE.AllocationSize(value.qualityPreset) +
                FfiConverterTypeToneMappingMode.INSTANCE.AllocationSize(value.toneMapping) +
                FfiConverterTypeColorManagementMode.INSTANCE.AllocationSize(value.colorManagement) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.deinterlace) +
                FfiConverterFloat.INSTANCE.AllocationSize(value.brightness) +
                FfiConverterFloat.INSTANCE.AllocationSize(value.contrast) +
                FfiConverterFloat.INSTANCE.AllocationSize(value.saturation) +
                FfiConverterFloat.INSTANCE.AllocationSize(value.gamma) +
                FfiConverterFloat.INSTANCE.AllocationSize(value.hue) +
                FfiConverterTypeAspectMode.INSTANCE.AllocationSize(value.aspectMode) +
                FfiConverterInt32.INSTANCE.AllocationSize(value.rotationDegrees) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.mirrorHorizontal) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.mirrorVertical) +
                FfiConverterTypeUpscalerPreset.INSTANCE.AllocationSize(value.upscalerPreset) +
                FfiConverterFloat.INSTANCE.AllocationSize(value.sharpenStrength) +
                FfiConverterFloat.INSTANCE.AllocationSize(value.clarityStrength) +
                FfiConverterTypeDebandMode.INSTANCE.AllocationSize(value.debandMode) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.chromaEnhance) +
                FfiConverterOptionalFloat.INSTANCE.AllocationSize(value.compareSplit) +
                FfiConverterSequenceTypeCustomShaderSource.INSTANCE.AllocationSize(value.customShaders)
            );
        }

        public override void Write(VideoParams value, BigEndianStream stream) {
            // Fields are emitted in exactly the order Read consumes them, and any added field must
            // go into all three methods at the same position.
            FfiConverterBoolean.INSTANCE.Write(value.hardwareDecode, stream);
            FfiConverterTypeQualityPreset.INSTANCE.Write(value.qualityPreset, stream);
            FfiConverterTypeToneMappingMode.INSTANCE.Write(value.toneMapping, stream);
            FfiConverterTypeColorManagementMode.INSTANCE.Write(value.colorManagement, stream);
            FfiConverterBoolean.INSTANCE.Write(value.deinterlace, stream);
            FfiConverterFloat.INSTANCE.Write(value.brightness, stream);
            FfiConverterFloat.INSTANCE.Write(value.contrast, stream);
            FfiConverterFloat.INSTANCE.Write(value.saturation, stream);
            FfiConverterFloat.INSTANCE.Write(value.gamma, stream);
            FfiConverterFloat.INSTANCE.Write(value.hue, stream);
            FfiConverterTypeAspectMode.INSTANCE.Write(value.aspectMode, stream);
            // rotationDegrees and both mirror flags sit between aspectMode and upscalerPreset on
            // the wire, even though the record declares them after customShaders.
            FfiConverterInt32.INSTANCE.Write(value.rotationDegrees, stream);
            FfiConverterBoolean.INSTANCE.Write(value.mirrorHorizontal, stream);
            FfiConverterBoolean.INSTANCE.Write(value.mirrorVertical, stream);
            FfiConverterTypeUpscalerPreset.INSTANCE.Write(value.upscalerPreset, stream);
            FfiConverterFloat.INSTANCE.Write(value.sharpenStrength, stream);
            FfiConverterFloat.INSTANCE.Write(value.clarityStrength, stream);
            FfiConverterTypeDebandMode.INSTANCE.Write(value.debandMode, stream);
            FfiConverterBoolean.INSTANCE.Write(value.chromaEnhance, stream);
            // compareSplit is nullable, and the optional-float converter encodes both its presence
            // and its value.
            FfiConverterOptionalFloat.INSTANCE.Write(value.compareSplit, stream);
            // customShaders is written last, so its variable-length encoding ends the VideoParams
            // payload.
            FfiConverterSequenceTypeCustomShaderSource.INSTANCE.Write(value.customShaders, stream);
        }
    }

    /// <summary>
    /// Holds watch state keyed by identityKey and path. Positions and delays are signed millisecond
    /// counts, durationMs alone may be null, and equality compares every field by value.
    /// </summary>
    internal record WatchProgressRecord(
        string identityKey,
        string path,
        long positionMs,
        long? durationMs,
        bool finished,
        TrackPreference audioTrack,
        TrackPreference subtitleTrack,
        long subDelayMs,
        long audioDelayMs): IEquatable<WatchProgressRecord> {
    }
}
