/*
 * Maps SeekMode onto the stream as one int, shifted up by one on Write and back down by one on
 * Read. Read throws InternalException for any result outside the enum.
 */
using System;
using System.Runtime.CompilerServices;

namespace uniffi.player;

internal class FfiConverterTypeSeekMode: FfiConverterRustBuffer<SeekMode>
{
    public static FfiConverterTypeSeekMode INSTANCE = new FfiConverterTypeSeekMode();

    public override SeekMode Read(BigEndianStream stream)
    {
        // Any wire value outside 1..2 fails IsDefined and throws.
        var value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(SeekMode), value))
        {
            return (SeekMode)value;
        }
        throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeSeekMode.Read()", value));
    }

    /// <summary>
    /// Every value takes the same fixed size, the 4 bytes of the one int that Write emits.
    /// </summary>
    public override int AllocationSize(SeekMode value)
    {
        return 4;
    }

    public override void Write(SeekMode value, BigEndianStream stream)
    {
        stream.WriteInt(((int)value) + 1);
    }
}
