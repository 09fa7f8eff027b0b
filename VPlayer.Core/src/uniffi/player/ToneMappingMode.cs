/*
 * Converts ToneMappingMode to and from one int on the stream, where the stored value is the
 * ordinal plus one. Read subtracts the one, checks the result against the enum and then casts.
 */
using System;
using System.Runtime.CompilerServices;

namespace uniffi.player;

internal class FfiConverterTypeToneMappingMode: FfiConverterRustBuffer<ToneMappingMode>
{
    public static FfiConverterTypeToneMappingMode INSTANCE = new FfiConverterTypeToneMappingMode();

    public override ToneMappingMode Read(BigEndianStream stream)
    {
        // Anything outside 1..5 fails IsDefined and throws.
        var value = stream.ReadInt() - 1;
        // The check has to come before the cast, because a cast alone would accept any int without
        // error.
        if (Enum.IsDefined(typeof(ToneMappingMode), value))
        {
            return (ToneMappingMode)value;
        }
        throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeToneMappingMode.Read()", value));
    }

    public override int AllocationSize(ToneMappingMode value)
    {
        return 4;
    }

    public override void Write(ToneMappingMode value, BigEndianStream stream)
    {
        stream.WriteInt(((int)value) + 1);
    }
}
