using System;
using System.Runtime.CompilerServices;

namespace uniffi.player;

/// <summary>
/// Wire values are Audio=1 and Subtitle=2. Reordering members swaps them.
/// </summary>
public enum TrackKind {
    
    Audio,
    Subtitle
}


internal class FfiConverterTypeTrackKind: FfiConverterRustBuffer<TrackKind>
{
    public static FfiConverterTypeTrackKind INSTANCE = new FfiConverterTypeTrackKind();

    public override TrackKind Read(BigEndianStream stream)
    {
        // Wire values other than 1 or 2 throw.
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

    public override void Write(TrackKind value, BigEndianStream stream)
    {
        stream.WriteInt(((int)value) + 1);
    }
}
