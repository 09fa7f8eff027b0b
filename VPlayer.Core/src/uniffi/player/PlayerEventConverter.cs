/*
 * Converts the player's event union to and from the flat buffer shared with native code. Each
 * event is laid out as a 4-byte integer tag from 1 to 14, followed by the event's fields in a
 * fixed order, each handled by the converter for its own type. Read switches on the tag and
 * rebuilds the matching nested PlayerEvent class. Write pattern-matches the class and emits its
 * tag and then its fields. AllocationSize adds the 4 tag bytes to the sizes of the fields. The tag
 * numbers and field order form the contract: all three methods must agree on them case by case, or
 * a buffer decodes as the wrong event or runs past its end.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace uniffi.player;

internal class FfiConverterTypePlayerEvent: FfiConverterRustBuffer<PlayerEvent>
{
    /// <summary>
    /// Stateless shared instance, typed as the base converter so callers only reach Read, Write and
    /// AllocationSize.
    /// </summary>
    public static FfiConverterRustBuffer<PlayerEvent> INSTANCE = new FfiConverterTypePlayerEvent();

    public override PlayerEvent Read(BigEndianStream stream)
    {
        // The tag is read as a full 4-byte int before any field. It decides which fields follow,
        // so nothing after it can be interpreted until it is known.
        var value = stream.ReadInt();
        switch (value) {
            case 1:
                // C# evaluates constructor arguments left to right, so the state is read before
                // the optional reason, matching the order Write emits them. The reason brings its
                // own presence byte.
                return new PlayerEvent.StateChanged(
                    FfiConverterTypePlaybackState.INSTANCE.Read(stream),
                    FfiConverterOptionalString.INSTANCE.Read(stream)
                );
            case 2:
                return new PlayerEvent.MediaInfoReady(
                    FfiConverterTypeMediaInfo.INSTANCE.Read(stream)
                );
            case 3:
                return new PlayerEvent.TracksChanged(
                    FfiConverterSequenceTypeTrackInfo.INSTANCE.Read(stream)
                );
            case 4:
                // Width, height and then the double are read in that order. Swapping the two
                // UInt32 reads would still decode without error but would give a transposed size.
                return new PlayerEvent.VideoSizeChanged(
                    FfiConverterUInt32.INSTANCE.Read(stream),
                    FfiConverterUInt32.INSTANCE.Read(stream),
                    FfiConverterDouble.INSTANCE.Read(stream)
                );
            case 5:
                return new PlayerEvent.SeekCompleted(
                    FfiConverterInt64.INSTANCE.Read(stream)
                );
            case 6:
                return new PlayerEvent.BufferingProgress(
                    FfiConverterFloat.INSTANCE.Read(stream)
                );
            case 7:
                // EndOfFile has no payload: the tag alone is the whole event, so nothing more is
                // read.
                return new PlayerEvent.EndOfFile();
            case 8:
                return new PlayerEvent.Error(
                    FfiConverterTypePlayerError.INSTANCE.Read(stream)
                );
            case 9:
                return new PlayerEvent.HwDecodeFallback(
                    FfiConverterString.INSTANCE.Read(stream)
                );
            case 10:
                return new PlayerEvent.QualityAutoDowngraded(
                    FfiConverterTypeQualityPreset.INSTANCE.Read(stream),
                    FfiConverterString.INSTANCE.Read(stream)
                );
            case 11:
                return new PlayerEvent.UnsupportedHdrFormat(
                    FfiConverterString.INSTANCE.Read(stream),
                    FfiConverterString.INSTANCE.Read(stream)
                );
            case 12:
                return new PlayerEvent.FirstFramePresented(
                    FfiConverterUInt64.INSTANCE.Read(stream)
                );
            case 13:
                return new PlayerEvent.ShaderHookDisabled(
                    FfiConverterUInt64.INSTANCE.Read(stream)
                );
            case 14:
                // Four fields in sequence. The last is optional, so the event ends with a single 0
                // byte, or with a 1 byte followed by the UInt64 converter's encoding.
                return new PlayerEvent.CustomShaderFailed(
                    FfiConverterUInt64.INSTANCE.Read(stream),
                    FfiConverterString.INSTANCE.Read(stream),
                    FfiConverterTypeCustomShaderFailureKind.INSTANCE.Read(stream),
                    FfiConverterOptionalUInt64.INSTANCE.Read(stream)
                );
            default:
                // A tag outside 1 to 14 stops decoding with an InternalException, leaving the
                // stream positioned just after the 4 tag bytes.
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypePlayerEvent.Read()", value));
        }
    }

    public override int AllocationSize(PlayerEvent value)
    {
        // Type patterns never match null, so a null event falls through to default and throws, as
        // does any PlayerEvent subclass not listed here.
        switch (value) {
            case PlayerEvent.StateChanged variant_value: {
                // Example: a StateChanged whose reason is null sizes as 4 for the tag, plus the
                // playback state's size, plus 1 for the absent-reason flag.
                return (
                    4
                    + FfiConverterTypePlaybackState.INSTANCE.AllocationSize(variant_value.@state)
                    + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.@reason)
                );
            }
            case PlayerEvent.MediaInfoReady variant_value: {
                return (
                    4
                    + FfiConverterTypeMediaInfo.INSTANCE.AllocationSize(variant_value.@info)
                );
            }
            case PlayerEvent.TracksChanged variant_value: {
                return (
                    4
                    + FfiConverterSequenceTypeTrackInfo.INSTANCE.AllocationSize(variant_value.@tracks)
                );
            }
            case PlayerEvent.VideoSizeChanged variant_value: {
                return (
                    4
                    + FfiConverterUInt32.INSTANCE.AllocationSize(variant_value.@width)
                    + FfiConverterUInt32.INSTANCE.AllocationSize(variant_value.@height)
                    + FfiConverterDouble.INSTANCE.AllocationSize(variant_value.@dar)
                );
            }
            case PlayerEvent.SeekCompleted variant_value: {
                return (
                    4
                    + FfiConverterInt64.INSTANCE.AllocationSize(variant_value.@positionMs)
                );
            }
            case PlayerEvent.BufferingProgress variant_value: {
                return (
                    4
                    + FfiConverterFloat.INSTANCE.AllocationSize(variant_value.@percent)
                );
            }
            case PlayerEvent.EndOfFile: {
                // Tag only: EndOfFile always takes exactly 4 bytes.
                return 4;
            }
            case PlayerEvent.Error variant_value: {
                return (
                    4
                    + FfiConverterTypePlayerError.INSTANCE.AllocationSize(variant_value.@error)
                );
            }
            case PlayerEvent.HwDecodeFallback variant_value: {
                return (
                    4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.@reason)
                );
            }
            case PlayerEvent.QualityAutoDowngraded variant_value: {
                return (
                    4
                    + FfiConverterTypeQualityPreset.INSTANCE.AllocationSize(variant_value.@preset)
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.@reason)
                );
            }
            case PlayerEvent.UnsupportedHdrFormat variant_value: {
                return (
                    4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.@format)
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.@detail)
                );
            }
            case PlayerEvent.FirstFramePresented variant_value: {
                return (
                    4
                    + FfiConverterUInt64.INSTANCE.AllocationSize(variant_value.@tag)
                );
            }
            case PlayerEvent.ShaderHookDisabled variant_value: {
                return (
                    4
                    + FfiConverterUInt64.INSTANCE.AllocationSize(variant_value.@signature)
                );
            }
            case PlayerEvent.CustomShaderFailed variant_value: {
                // With a null signature this is 4, plus the id, file name and kind sizes, plus 1.
                // With a signature present, the last term also adds the UInt64 size.
                return (
                    4
                    + FfiConverterUInt64.INSTANCE.AllocationSize(variant_value.@id)
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.@fileName)
                    + FfiConverterTypeCustomShaderFailureKind.INSTANCE.AllocationSize(variant_value.@kind)
                    + FfiConverterOptionalUInt64.INSTANCE.AllocationSize(variant_value.@signature)
                );
            }
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypePlayerEvent.AllocationSize()", value));
        }
    }

    public override void Write(PlayerEvent value, BigEndianStream stream)
    {
        // Each case writes its tag first and then its fields in the order Read consumes them. The
        // tag numbers here must match the case labels in Read.
        switch (value) {
            case PlayerEvent.StateChanged variant_value: {
                stream.WriteInt(1);
                FfiConverterTypePlaybackState.INSTANCE.Write(variant_value.@state, stream);
                FfiConverterOptionalString.INSTANCE.Write(variant_value.@reason, stream);
                break;
            }
            case PlayerEvent.MediaInfoReady variant_value: {
                stream.WriteInt(2);
                FfiConverterTypeMediaInfo.INSTANCE.Write(variant_value.@info, stream);
                break;
            }
            case PlayerEvent.TracksChanged variant_value: {
                stream.WriteInt(3);
                FfiConverterSequenceTypeTrackInfo.INSTANCE.Write(variant_value.@tracks, stream);
                break;
            }
            case PlayerEvent.VideoSizeChanged variant_value: {
                stream.WriteInt(4);
                FfiConverterUInt32.INSTANCE.Write(variant_value.@width, stream);
                FfiConverterUInt32.INSTANCE.Write(variant_value.@height, stream);
                FfiConverterDouble.INSTANCE.Write(variant_value.@dar, stream);
                break;
            }
            case PlayerEvent.SeekCompleted variant_value: {
                stream.WriteInt(5);
                FfiConverterInt64.INSTANCE.Write(variant_value.@positionMs, stream);
                break;
            }
            case PlayerEvent.BufferingProgress variant_value: {
                stream.WriteInt(6);
                FfiConverterFloat.INSTANCE.Write(variant_value.@percent, stream);
                break;
            }
            case PlayerEvent.EndOfFile: {
                // No fields follow, mirroring the empty EndOfFile case in Read.
                stream.WriteInt(7);
                break;
            }
            case PlayerEvent.Error variant_value: {
                stream.WriteInt(8);
                FfiConverterTypePlayerError.INSTANCE.Write(variant_value.@error, stream);
                break;
            }
            case PlayerEvent.HwDecodeFallback variant_value: {
                stream.WriteInt(9);
                FfiConverterString.INSTANCE.Write(variant_value.@reason, stream);
                break;
            }
            case PlayerEvent.QualityAutoDowngraded variant_value: {
                stream.WriteInt(10);
                FfiConverterTypeQualityPreset.INSTANCE.Write(variant_value.@preset, stream);
                FfiConverterString.INSTANCE.Write(variant_value.@reason, stream);
                break;
            }
            case PlayerEvent.UnsupportedHdrFormat variant_value: {
                stream.WriteInt(11);
                FfiConverterString.INSTANCE.Write(variant_value.@format, stream);
                FfiConverterString.INSTANCE.Write(variant_value.@detail, stream);
                break;
            }
            case PlayerEvent.FirstFramePresented variant_value: {
                stream.WriteInt(12);
                FfiConverterUInt64.INSTANCE.Write(variant_value.@tag, stream);
                break;
            }
            case PlayerEvent.ShaderHookDisabled variant_value: {
                stream.WriteInt(13);
                FfiConverterUInt64.INSTANCE.Write(variant_value.@signature, stream);
                break;
            }
            case PlayerEvent.CustomShaderFailed variant_value: {
                stream.WriteInt(14);
                FfiConverterUInt64.INSTANCE.Write(variant_value.@id, stream);
                FfiConverterString.INSTANCE.Write(variant_value.@fileName, stream);
                FfiConverterTypeCustomShaderFailureKind.INSTANCE.Write(variant_value.@kind, stream);
                FfiConverterOptionalUInt64.INSTANCE.Write(variant_value.@signature, stream);
                break;
            }
            default:
                // Reached for null or for an unlisted subclass. No tag has been written yet at
                // this point, so the stream is left untouched.
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypePlayerEvent.Write()", value));
        }
    }
}
