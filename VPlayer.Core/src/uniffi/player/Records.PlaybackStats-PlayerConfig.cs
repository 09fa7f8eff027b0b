/*
 * Defines two immutable records that carry player data as a byte stream, and pairs each with a
 * converter that turns it into and out of a BigEndianStream. Each converter has three methods that
 * must agree exactly. Read rebuilds the record from the stream. AllocationSize adds up the encoded
 * size of every field. Write emits the fields. All three walk the same fields in the same order
 * with the same per-field converters, because the stream carries no names or tags. Nested types
 * such as QualityPreset, CacheConfig and EnhancementActivity are handled by their own converters'
 * INSTANCE objects.
 */
using System;
using System.Runtime.CompilerServices;
namespace uniffi.player {
    /// <summary>
    /// A snapshot of playback metrics with 26 fields and value-based record equality. The last
    /// seven parameters have defaults, so C# callers may leave them out, but the converter still
    /// reads and writes every one of them. Each positional parameter is redeclared as an init-only
    /// property with the same name, so the public names match the parameter names exactly.
    /// </summary>
    record PlaybackStats(string videoCodec, string audioCodec, uint width, uint height, double fps, ulong renderedFrames, ulong skippedPresentTicks, ulong controlTimeoutWakeups, ulong droppedFrames, double avSyncMs, string decodeMode, string? transferFunction, float hdrMaxNits, byte bitDepth, double edrHeadroom, QualityPreset activeQualityPreset, ulong downloadBytesPerSec, double cacheHitRatio, long bufferedMs, string? colorMatrix = default, string? colorPrimaries = default, string? colorRange = default, string? dolbyVision = default, string? colorOutput = default, ulong skippedAudioPackets = default, EnhancementActivity? enhancement = default): IEquatable<PlaybackStats> {
        public string videoCodec { get; init; } = videoCodec;
        public string audioCodec { get; init; } = audioCodec;
        public uint width { get; init; } = width;
        public uint height { get; init; } = height;
        public double fps { get; init; } = fps;
        public ulong renderedFrames { get; init; } = renderedFrames;
        public ulong skippedPresentTicks { get; init; } = skippedPresentTicks;
        public ulong controlTimeoutWakeups { get; init; } = controlTimeoutWakeups;
        public ulong droppedFrames { get; init; } = droppedFrames;
        public double avSyncMs { get; init; } = avSyncMs;
        public string decodeMode { get; init; } = decodeMode;
        /// <summary>
        /// Nullable, so it goes through FfiConverterOptionalString. A null value is encoded as an
        /// absent value, not skipped, and it still takes up its place in the field order.
        /// </summary>
        public string? transferFunction { get; init; } = transferFunction;
        public float hdrMaxNits { get; init; } = hdrMaxNits;
        public byte bitDepth { get; init; } = bitDepth;
        public double edrHeadroom { get; init; } = edrHeadroom;
        public QualityPreset activeQualityPreset { get; init; } = activeQualityPreset;
        public ulong downloadBytesPerSec { get; init; } = downloadBytesPerSec;
        public double cacheHitRatio { get; init; } = cacheHitRatio;
        /// <summary>
        /// Unlike the unsigned counters around it, this is a signed long and uses
        /// FfiConverterInt64. If its C# type changes, the converter used in all three methods must
        /// change with it.
        /// </summary>
        public long bufferedMs { get; init; } = bufferedMs;
        public string? colorMatrix { get; init; } = colorMatrix;
        public string? colorPrimaries { get; init; } = colorPrimaries;
        public string? colorRange { get; init; } = colorRange;
        public string? dolbyVision { get; init; } = dolbyVision;
        public string? colorOutput { get; init; } = colorOutput;
        public ulong skippedAudioPackets { get; init; } = skippedAudioPackets;
        public EnhancementActivity? enhancement { get; init; } = enhancement;
    }

    /// <summary>
    /// Holds no state of its own. It only sequences the primitive and nested converters for
    /// PlaybackStats.
    /// </summary>
    class FfiConverterTypePlaybackStats: FfiConverterRustBuffer<PlaybackStats> {
        /// <summary>
        /// A single shared instance that Read, AllocationSize and Write are called through. Other
        /// converters, such as an optional or list converter for PlaybackStats, would reach it
        /// through this field.
        /// </summary>
        public static FfiConverterTypePlaybackStats INSTANCE = new FfiConverterTypePlaybackStats();

        /// <summary>
        /// C# evaluates constructor arguments left to right, so the order of these Read calls is
        /// the order in which bytes are taken from the stream. That order must match both the
        /// parameter order and Write. Swapping two fields of the same type, such as width and
        /// height (both uint), would still compile and run but would silently assign the wrong
        /// values.
        /// </summary>
        public override PlaybackStats Read(BigEndianStream stream) {
            return new PlaybackStats(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterDouble.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterDouble.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterFloat.INSTANCE.Read(stream),
                FfiConverterUInt8.INSTANCE.Read(stream),
                FfiConverterDouble.INSTANCE.Read(stream),
                FfiConverterTypeQualityPreset.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterDouble.INSTANCE.Read(stream),
                FfiConverterInt64.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterOptionalTypeEnhancementActivity.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// Adds the encoded size of each field in the same order Write uses. Fixed-width numbers
        /// add a constant. Strings, optional strings and the optional EnhancementActivity add an
        /// amount that depends on their content. Leaving a field out here, or counting one that
        /// Write does not emit, would size the target buffer wrongly.
        /// </summary>
        public override int AllocationSize(PlaybackStats value) {
            return
                FfiConverterString.INSTANCE.AllocationSize(value.videoCodec) +
                FfiConverterString.INSTANCE.AllocationSize(value.audioCodec) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.width) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.height) +
                FfiConverterDouble.INSTANCE.AllocationSize(value.fps) +
                FfiConverterUInt64.INSTANCE.AllocationSize(value.renderedFrames) +
                FfiConverterUInt64.INSTANCE.AllocationSize(value.skippedPresentTicks) +
                FfiConverterUInt64.INSTANCE.AllocationSize(value.controlTimeoutWakeups) +
                FfiConverterUInt64.INSTANCE.AllocationSize(value.droppedFrames) +
                FfiConverterDouble.INSTANCE.AllocationSize(value.avSyncMs) +
                FfiConverterString.INSTANCE.AllocationSize(value.decodeMode) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.transferFunction) +
                FfiConverterFloat.INSTANCE.AllocationSize(value.hdrMaxNits) +
                FfiConverterUInt8.INSTANCE.AllocationSize(value.bitDepth) +
                FfiConverterDouble.INSTANCE.AllocationSize(value.edrHeadroom) +
                FfiConverterTypeQualityPreset.INSTANCE.AllocationSize(value.activeQualityPreset) +
                FfiConverterUInt64.INSTANCE.AllocationSize(value.downloadBytesPerSec) +
                FfiConverterDouble.INSTANCE.AllocationSize(value.cacheHitRatio) +
                FfiConverterInt64.INSTANCE.AllocationSize(value.bufferedMs) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.colorMatrix) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.colorPrimaries) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.colorRange) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.dolbyVision) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.colorOutput) +
                FfiConverterUInt64.INSTANCE.AllocationSize(value.skippedAudioPackets) +
                FfiConverterOptionalTypeEnhancementActivity.INSTANCE.AllocationSize(value.enhancement);
        }

        /// <summary>
        /// Writes the fields in the same order Read consumes them. To add a field, insert it at the
        /// same position here, in Read, in AllocationSize and in the record's parameter list.
        /// </summary>
        public override void Write(PlaybackStats value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.videoCodec, stream);
            FfiConverterString.INSTANCE.Write(value.audioCodec, stream);
            FfiConverterUInt32.INSTANCE.Write(value.width, stream);
            FfiConverterUInt32.INSTANCE.Write(value.height, stream);
            FfiConverterDouble.INSTANCE.Write(value.fps, stream);
            FfiConverterUInt64.INSTANCE.Write(value.renderedFrames, stream);
            FfiConverterUInt64.INSTANCE.Write(value.skippedPresentTicks, stream);
            FfiConverterUInt64.INSTANCE.Write(value.controlTimeoutWakeups, stream);
            FfiConverterUInt64.INSTANCE.Write(value.droppedFrames, stream);
            FfiConverterDouble.INSTANCE.Write(value.avSyncMs, stream);
            FfiConverterString.INSTANCE.Write(value.decodeMode, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.transferFunction, stream);
            FfiConverterFloat.INSTANCE.Write(value.hdrMaxNits, stream);
            FfiConverterUInt8.INSTANCE.Write(value.bitDepth, stream);
            FfiConverterDouble.INSTANCE.Write(value.edrHeadroom, stream);
            // The quality preset is encoded by its own converter, which sits between edrHeadroom
            // and downloadBytesPerSec in the stream.
            FfiConverterTypeQualityPreset.INSTANCE.Write(value.activeQualityPreset, stream);
            FfiConverterUInt64.INSTANCE.Write(value.downloadBytesPerSec, stream);
            FfiConverterDouble.INSTANCE.Write(value.cacheHitRatio, stream);
            FfiConverterInt64.INSTANCE.Write(value.bufferedMs, stream);
            // These five optional color strings sit between bufferedMs and skippedAudioPackets.
            // Each one is written even when it is null, so their positions in the stream never
            // shift.
            FfiConverterOptionalString.INSTANCE.Write(value.colorMatrix, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.colorPrimaries, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.colorRange, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.dolbyVision, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.colorOutput, stream);
            FfiConverterUInt64.INSTANCE.Write(value.skippedAudioPackets, stream);
            // The optional EnhancementActivity is always the last item in the encoding, so it is
            // read last as well.
            FfiConverterOptionalTypeEnhancementActivity.INSTANCE.Write(value.enhancement, stream);
        }
    }





    /// <summary>
    /// The player's construction settings: a command queue capacity and a nested cache
    /// configuration. Neither parameter has a default, so both must be supplied.
    /// </summary>
    record PlayerConfig(uint commandQueueCapacity, CacheConfig cache): IEquatable<PlayerConfig> {
        public uint commandQueueCapacity { get; init; } = commandQueueCapacity;
        public CacheConfig cache { get; init; } = cache;
    }

    /// <summary>
    /// Encodes PlayerConfig as a uint followed by a CacheConfig, with no separator between them.
    /// </summary>
    class FfiConverterTypePlayerConfig: FfiConverterRustBuffer<PlayerConfig> {
        public static FfiConverterTypePlayerConfig INSTANCE = new FfiConverterTypePlayerConfig();

        /// <summary>
        /// Reads the queue capacity first and then hands the rest of the stream to the CacheConfig
        /// converter. That converter must consume exactly its own bytes, so that anything read
        /// after this record starts at the right position.
        /// </summary>
        public override PlayerConfig Read(BigEndianStream stream) {
            return new PlayerConfig(
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterTypeCacheConfig.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// The result is 4 bytes' worth of whatever FfiConverterUInt32 reports, plus the nested
        /// CacheConfig's own size, which depends on its contents.
        /// </summary>
        public override int AllocationSize(PlayerConfig value) {
            return
                FfiConverterUInt32.INSTANCE.AllocationSize(value.commandQueueCapacity) +
                FfiConverterTypeCacheConfig.INSTANCE.AllocationSize(value.cache);
        }

        /// <summary>
        /// Writes in the same two-field order that Read expects.
        /// </summary>
        public override void Write(PlayerConfig value, BigEndianStream stream) {
            FfiConverterUInt32.INSTANCE.Write(value.commandQueueCapacity, stream);
            FfiConverterTypeCacheConfig.INSTANCE.Write(value.cache, stream);
        }
    }





}
