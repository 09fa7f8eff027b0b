using System;
using System.Runtime.CompilerServices;

namespace uniffi.player;

/// <summary>
/// Wire value is ordinal plus one: Precise=1, Fast=2, ArrowPrecise=3. Keep member order stable.
/// </summary>
public enum SeekMode {
    
    Precise,
    Fast,
    
    ArrowPrecise
}


internal class FfiConverterTypeSeekMode: FfiConverterRustBuffer<SeekMode>
{
    public static FfiConverterTypeSeekMode INSTANCE = new FfiConverterTypeSeekMode();

    public override SeekMode Read(BigEndianStream stream)
    {
        // Any wire value outside 1..3 fails IsDefined and throws.
        var value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(SeekMode), value))
        {
            return (SeekMode)value;
        }
        throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeSeekMode.Read()", value));
    }

    public override int AllocationSize(SeekMode value)
    {
        return 4;
    }

    public override void Write(SeekMode value, BigEndianStream stream)
    {
        stream.WriteInt(((int)value) + 1);
    }
}
