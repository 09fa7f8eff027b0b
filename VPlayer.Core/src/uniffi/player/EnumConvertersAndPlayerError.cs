/*
 * Converts player data between .NET values and the byte buffers exchanged with the Rust side: one
 * record type, seven enums and the PlayerException error hierarchy. Each converter is a singleton
 * reached through its INSTANCE field and offers three methods that must agree with one another:
 * Read decodes a value from a BigEndianStream, AllocationSize reports how many bytes Write will
 * emit, and Write encodes the value into the stream. Composite values are built by chaining other
 * converters' INSTANCE fields in a fixed order, so their byte layout is simply each field's
 * encoding laid end to end. Enums travel as a single int offset by one, and errors travel as an
 * int tag followed by a string.
 */
namespace uniffi.player;

using System;
using System.Text;
using System.Runtime.CompilerServices;

/// <summary>
/// WatchProgressRecord is sent as its nine fields back to back, with no field names or per-record
/// length prefix, so a field's position in the stream is its only identity.
/// </summary>
internal class FfiConverterTypeWatchProgressRecord : FfiConverterRustBuffer<WatchProgressRecord> {
    public static FfiConverterTypeWatchProgressRecord INSTANCE = new FfiConverterTypeWatchProgressRecord();

    /// <summary>
    /// C# evaluates the named arguments left to right, so fields are consumed in the order written
    /// here; this order must match Write and the peer's layout, or every later field is decoded
    /// from the wrong bytes.
    /// </summary>
    public override WatchProgressRecord Read(BigEndianStream stream) {
        return new WatchProgressRecord(
            identityKey: FfiConverterString.INSTANCE.Read(stream),
            path: FfiConverterString.INSTANCE.Read(stream),
            positionMs: FfiConverterInt64.INSTANCE.Read(stream),
            durationMs: FfiConverterOptionalInt64.INSTANCE.Read(stream),
            finished: FfiConverterBoolean.INSTANCE.Read(stream),
            audioTrack: FfiConverterOptionalTypeTrackPreference.INSTANCE.Read(stream),
            subtitleTrack: FfiConverterOptionalTypeTrackPreference.INSTANCE.Read(stream),
            subDelayMs: FfiConverterInt64.INSTANCE.Read(stream),
            audioDelayMs: FfiConverterInt64.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The total is the sum of each field converter's size, so it grows with string lengths and
    /// with whether the optional duration and track fields are present; a caller can use it to size
    /// the buffer before Write.
    /// </summary>
    public override int AllocationSize(WatchProgressRecord value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.identityKey) +
            FfiConverterString.INSTANCE.AllocationSize(value.path) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.positionMs) +
            FfiConverterOptionalInt64.INSTANCE.AllocationSize(value.durationMs) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.finished) +
            FfiConverterOptionalTypeTrackPreference.INSTANCE.AllocationSize(value.audioTrack) +
            FfiConverterOptionalTypeTrackPreference.INSTANCE.AllocationSize(value.subtitleTrack) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.subDelayMs) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.audioDelayMs)
        ;
    }

    /// <summary>
    /// Emits the same nine fields in the same order Read consumes them; adding, removing or
    /// reordering a field here needs the identical change in Read, AllocationSize and the other
    /// side.
    /// </summary>
    public override void Write(WatchProgressRecord value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.identityKey, stream);
            FfiConverterString.INSTANCE.Write(value.path, stream);
            FfiConverterInt64.INSTANCE.Write(value.positionMs, stream);
            FfiConverterOptionalInt64.INSTANCE.Write(value.durationMs, stream);
            FfiConverterBoolean.INSTANCE.Write(value.finished, stream);
            FfiConverterOptionalTypeTrackPreference.INSTANCE.Write(value.audioTrack, stream);
            FfiConverterOptionalTypeTrackPreference.INSTANCE.Write(value.subtitleTrack, stream);
            FfiConverterInt64.INSTANCE.Write(value.subDelayMs, stream);
            FfiConverterInt64.INSTANCE.Write(value.audioDelayMs, stream);
    }
}


/// <summary>
/// AspectMode goes on the wire as one int equal to its numeric value plus one; the six enum
/// converters that follow use the same scheme.
/// </summary>
internal class FfiConverterTypeAspectMode : FfiConverterRustBuffer<AspectMode> {
    public static FfiConverterTypeAspectMode INSTANCE = new FfiConverterTypeAspectMode();

    public override AspectMode Read(BigEndianStream stream) {
        // Undoes the +1 applied by Write: a received 1 becomes 0, and a received 3 becomes 2.
        int value = stream.ReadInt() - 1;
        // Enum.IsDefined rejects numbers with no matching member, so a value unknown on this side,
        // or a received 0 that becomes -1, raises InternalException instead of yielding an
        // undefined AspectMode.
        if (Enum.IsDefined(typeof(AspectMode), value)) {
            return (AspectMode)value;
        }
        throw new InternalException(string.Format("invalid enum value '{0}' in FfiConverterTypeAspectMode.Read()", value));
    }

    /// <summary>
    /// The size is 4 bytes for the single int that Write emits, whichever member is passed.
    /// </summary>
    public override int AllocationSize(AspectMode value) {
        return 4;
    }

    public override void Write(AspectMode value, BigEndianStream stream) {
        // Adds one, so a member whose numeric value is 0 goes out as 1; Read subtracts it again,
        // so the two offsets must change together.
        stream.WriteInt((int)value + 1);
    }
}



/// <summary>
/// AudioEqPreset uses the same one-int, plus-one encoding, with Enum.IsDefined guarding Read.
/// </summary>
internal class FfiConverterTypeAudioEqPreset : FfiConverterRustBuffer<AudioEqPreset> {
    public static FfiConverterTypeAudioEqPreset INSTANCE = new FfiConverterTypeAudioEqPreset();

    public override AudioEqPreset Read(BigEndianStream stream) {
        int value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(AudioEqPreset), value)) {
            return (AudioEqPreset)value;
        }
        throw new InternalException(string.Format("invalid enum value '{0}' in FfiConverterTypeAudioEqPreset.Read()", value));
    }

    public override int AllocationSize(AudioEqPreset value) {
        return 4;
    }

    public override void Write(AudioEqPreset value, BigEndianStream stream) {
        stream.WriteInt((int)value + 1);
    }
}



/// <summary>
/// ColorManagementMode follows the same plus-one int encoding; an undefined number read back throws
/// InternalException.
/// </summary>
internal class FfiConverterTypeColorManagementMode : FfiConverterRustBuffer<ColorManagementMode> {
    public static FfiConverterTypeColorManagementMode INSTANCE = new FfiConverterTypeColorManagementMode();

    public override ColorManagementMode Read(BigEndianStream stream) {
        int value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(ColorManagementMode), value)) {
            return (ColorManagementMode)value;
        }
        throw new InternalException(string.Format("invalid enum value '{0}' in FfiConverterTypeColorManagementMode.Read()", value));
    }

    public override int AllocationSize(ColorManagementMode value) {
        return 4;
    }

    public override void Write(ColorManagementMode value, BigEndianStream stream) {
        stream.WriteInt((int)value + 1);
    }
}



/// <summary>
/// CustomShaderFailureKind is encoded as its numeric value plus one in a single 4-byte int.
/// </summary>
internal class FfiConverterTypeCustomShaderFailureKind : FfiConverterRustBuffer<CustomShaderFailureKind> {
    public static FfiConverterTypeCustomShaderFailureKind INSTANCE = new FfiConverterTypeCustomShaderFailureKind();

    public override CustomShaderFailureKind Read(BigEndianStream stream) {
        int value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(CustomShaderFailureKind), value)) {
            return (CustomShaderFailureKind)value;
        }
        throw new InternalException(string.Format("invalid enum value '{0}' in FfiConverterTypeCustomShaderFailureKind.Read()", value));
    }

    public override int AllocationSize(CustomShaderFailureKind value) {
        return 4;
    }

    public override void Write(CustomShaderFailureKind value, BigEndianStream stream) {
        stream.WriteInt((int)value + 1);
    }
}



/// <summary>
/// DebandMode uses the plus-one int encoding; a member with value 2 is written as 3 and read back
/// as 2.
/// </summary>
internal class FfiConverterTypeDebandMode : FfiConverterRustBuffer<DebandMode> {
    public static FfiConverterTypeDebandMode INSTANCE = new FfiConverterTypeDebandMode();

    public override DebandMode Read(BigEndianStream stream) {
        int value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(DebandMode), value)) {
            return (DebandMode)value;
        }
        throw new InternalException(string.Format("invalid enum value '{0}' in FfiConverterTypeDebandMode.Read()", value));
    }

    public override int AllocationSize(DebandMode value) {
        return 4;
    }

    public override void Write(DebandMode value, BigEndianStream stream) {
        stream.WriteInt((int)value + 1);
    }
}



/// <summary>
/// MediaSegmentKind is carried as one int, offset by one, and validated on Read.
/// </summary>
internal class FfiConverterTypeMediaSegmentKind : FfiConverterRustBuffer<MediaSegmentKind> {
    public static FfiConverterTypeMediaSegmentKind INSTANCE = new FfiConverterTypeMediaSegmentKind();

    public override MediaSegmentKind Read(BigEndianStream stream) {
        int value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(MediaSegmentKind), value)) {
            return (MediaSegmentKind)value;
        }
        throw new InternalException(string.Format("invalid enum value '{0}' in FfiConverterTypeMediaSegmentKind.Read()", value));
    }

    public override int AllocationSize(MediaSegmentKind value) {
        return 4;
    }

    public override void Write(MediaSegmentKind value, BigEndianStream stream) {
        stream.WriteInt((int)value + 1);
    }
}



/// <summary>
/// MediaSegmentSource shares the plus-one int encoding and the InternalException on unknown
/// numbers.
/// </summary>
internal class FfiConverterTypeMediaSegmentSource : FfiConverterRustBuffer<MediaSegmentSource> {
    public static FfiConverterTypeMediaSegmentSource INSTANCE = new FfiConverterTypeMediaSegmentSource();

    public override MediaSegmentSource Read(BigEndianStream stream) {
        int value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(MediaSegmentSource), value)) {
            return (MediaSegmentSource)value;
        }
        throw new InternalException(string.Format("invalid enum value '{0}' in FfiConverterTypeMediaSegmentSource.Read()", value));
    }

    public override int AllocationSize(MediaSegmentSource value) {
        return 4;
    }

    public override void Write(MediaSegmentSource value, BigEndianStream stream) {
        stream.WriteInt((int)value + 1);
    }
}



/// <summary>
/// PlaybackState is carried as one int offset by one; a received value with no defined member
/// throws rather than casting.
/// </summary>
internal class FfiConverterTypePlaybackState : FfiConverterRustBuffer<PlaybackState> {
    public static FfiConverterTypePlaybackState INSTANCE = new FfiConverterTypePlaybackState();

    public override PlaybackState Read(BigEndianStream stream) {
        int value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(PlaybackState), value)) {
            return (PlaybackState)value;
        }
        throw new InternalException(string.Format("invalid enum value '{0}' in FfiConverterTypePlaybackState.Read()", value));
    }

    public override int AllocationSize(PlaybackState value) {
        return 4;
    }

    public override void Write(PlaybackState value, BigEndianStream stream) {
        stream.WriteInt((int)value + 1);
    }
}




/// <summary>
/// Both constructors are private and the class is not partial, so the six nested classes are the
/// only types that can derive from it.
/// </summary>
internal class PlayerException : UniffiException {
    private PlayerException() {
    }

    private PlayerException(string Message) : base(Message) {
    }

    // Each variant is a nested class
    public class Source(string v1) : PlayerException("@v1=" + v1) {
        /// <summary>
        /// v1 is a public mutable field read by Write and AllocationSize at call time, so changing
        /// it after construction changes what is encoded.
        /// </summary>
        public string v1 = v1;
    }

    public class Format(string v1) : PlayerException("@v1=" + v1) {
        public string v1 = v1;
    }

    public class Decoder(string v1) : PlayerException("@v1=" + v1) {
        public string v1 = v1;
    }

    public class Render(string v1) : PlayerException("@v1=" + v1) {
        public string v1 = v1;
    }

    public class Audio(string v1) : PlayerException("@v1=" + v1) {
        public string v1 = v1;
    }

    public class Internal(string v1) : PlayerException("@v1=" + v1) {
        public string v1 = v1;
    }
}

/// <summary>
/// An error travels as an int tag from 1 to 6 choosing the variant, followed by that variant's
/// string. The class also implements CallStatusErrorHandler&lt;PlayerException&gt;, so the same
/// instance serves wherever that handler type is expected.
/// </summary>
internal class FfiConverterTypePlayerError : FfiConverterRustBuffer<PlayerException>, CallStatusErrorHandler<PlayerException> {
    public static FfiConverterTypePlayerError INSTANCE = new FfiConverterTypePlayerError();

    public override PlayerException Read(BigEndianStream stream) {
        // The tag is used as read, with no offset, unlike the enum converters above: 1 is Source,
        // 2 Format, 3 Decoder, 4 Render, 5 Audio, 6 Internal.
        int value = stream.ReadInt();
        switch(value) {
            

            // The string payload is consumed only after the tag has chosen the variant, matching
            // the order Write uses.
            case 1: {
                return new PlayerException.Source(
                    FfiConverterString.INSTANCE.Read(stream)
                    );
            }
            

            case 2: {
                return new PlayerException.Format(
                    FfiConverterString.INSTANCE.Read(stream)
                    );
            }
            

            case 3: {
                return new PlayerException.Decoder(
                    FfiConverterString.INSTANCE.Read(stream)
                    );
            }
            

            case 4: {
                return new PlayerException.Render(
                    FfiConverterString.INSTANCE.Read(stream)
                    );
            }
            

            case 5: {
                return new PlayerException.Audio(
                    FfiConverterString.INSTANCE.Read(stream)
                    );
            }
            

            case 6: {
                return new PlayerException.Internal(
                    FfiConverterString.INSTANCE.Read(stream)
                    );
            }
            

            // A tag outside 1 to 6, such as 0 or 7, throws InternalException, and any string that
            // follows is left unread in the stream.
            default:
                throw new InternalException(string.Format("invalid error value '{0}' in FfiConverterTypePlayerError.Read()", value));
        }
    }

    /// <summary>
    /// Every variant needs 4 bytes for the tag plus its string's encoded size; a Render whose v1
    /// takes 10 bytes reports 14.
    /// </summary>
    public override int AllocationSize(PlayerException value) {
        switch(value) {
            
                

                // The variants are sibling classes, so at most one type pattern can match a given
                // value.
                case PlayerException.Source variant_value: {
                    return 
                        4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.v1)
                        ;
                }
                
                

                case PlayerException.Format variant_value: {
                    return 
                        4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.v1)
                        ;
                }
                
                

                case PlayerException.Decoder variant_value: {
                    return 
                        4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.v1)
                        ;
                }
                
                

                case PlayerException.Render variant_value: {
                    return 
                        4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.v1)
                        ;
                }
                
                

                case PlayerException.Audio variant_value: {
                    return 
                        4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.v1)
                        ;
                }
                
                

                case PlayerException.Internal variant_value: {
                    return 
                        4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.v1)
                        ;
                }
                
            // Since only the six nested classes can derive from PlayerException, this branch is
            // reached for null, which no type pattern matches.
            default:
                throw new InternalException(string.Format("invalid error value '{0}' in FfiConverterTypePlayerError.AllocationSize()", value));
        }
    }

    /// <summary>
    /// The tag numbers written here must equal those Read maps back, or a round trip would produce
    /// a different variant.
    /// </summary>
    public override void Write(PlayerException value, BigEndianStream stream) {
        switch(value) {
            
                

                case PlayerException.Source variant_value: {
                    // The tag goes first so Read can choose the variant before reading the string.
                    stream.WriteInt(1);
                    FfiConverterString.INSTANCE.Write(variant_value.v1, stream);
                    break;
                }
                
                

                case PlayerException.Format variant_value: {
                    stream.WriteInt(2);
                    FfiConverterString.INSTANCE.Write(variant_value.v1, stream);
                    break;
                }
                
                

                case PlayerException.Decoder variant_value: {
                    stream.WriteInt(3);
                    FfiConverterString.INSTANCE.Write(variant_value.v1, stream);
                    break;
                }
                
                

                case PlayerException.Render variant_value: {
                    stream.WriteInt(4);
                    FfiConverterString.INSTANCE.Write(variant_value.v1, stream);
                    break;
                }
                
                

                case PlayerException.Audio variant_value: {
                    stream.WriteInt(5);
                    FfiConverterString.INSTANCE.Write(variant_value.v1, stream);
                    break;
                }
                
                

                case PlayerException.Internal variant_value: {
                    stream.WriteInt(6);
                    FfiConverterString.INSTANCE.Write(variant_value.v1, stream);
                    break;
                }
                
            // As in AllocationSize, this is reached for null, and nothing is written to the stream
            // before the throw.
            default:
                throw new InternalException(string.Format("invalid error value '{0}' in FfiConverterTypePlayerError.Write()", value));
        }
    }

}
