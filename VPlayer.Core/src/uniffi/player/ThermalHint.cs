/*
 * Carries ThermalHint across the stream as one int, one above its ordinal. Read shifts it back and
 * checks it, throwing InternalException when the enum lacks that member.
 */
using System;
using System.Runtime.CompilerServices;

namespace uniffi.player;

internal class FfiConverterTypeThermalHint: FfiConverterRustBuffer<ThermalHint>
{
    /// <summary>
    /// One shared instance serves every conversion, since the converter holds no instance state.
    /// </summary>
    public static FfiConverterTypeThermalHint INSTANCE = new FfiConverterTypeThermalHint();

    public override ThermalHint Read(BigEndianStream stream)
    {
        // Wire values outside 1..4 fail IsDefined and throw.
        var value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(ThermalHint), value))
        {
            return (ThermalHint)value;
        }
        throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeThermalHint.Read()", value));
    }

    public override int AllocationSize(ThermalHint value)
    {
        return 4;
    }

    public override void Write(ThermalHint value, BigEndianStream stream)
    {
        stream.WriteInt(((int)value) + 1);
    }
}
