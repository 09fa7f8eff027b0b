/*
 * Moves TrackKind across the stream as a single int equal to its ordinal plus one. Read reverses
 * the offset and throws InternalException for any value the enum does not define.
 */
using System;
using System.Runtime.CompilerServices;

namespace uniffi.player;

internal class FfiConverterTypeTrackKind: FfiConverterRustBuffer<TrackKind>
{
    public static FfiConverterTypeTrackKind INSTANCE = new FfiConverterTypeTrackKind();

    public override TrackKind Read(BigEndianStream stream)
    {
        // Wire values outside 1..3 throw.
        var value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(TrackKind), value))
        {
            return (TrackKind)value;
        }
        throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTrackKind.Read()", value));
    }

    public override int AllocationSize(TrackKind value)
    {
        return 4;
    }

    /// <summary>
    /// Ordinal 0 goes out as 1, so a valid member never writes 0.
    /// </summary>
    public override void Write(TrackKind value, BigEndianStream stream)
    {
        stream.WriteInt(((int)value) + 1);
    }
}
