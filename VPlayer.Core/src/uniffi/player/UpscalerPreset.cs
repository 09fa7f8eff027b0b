/*
 * Converts UpscalerPreset to and from a single int on the stream. Write adds one to the ordinal
 * and Read removes it, accepting only values the enum defines.
 */
using System;
using System.Runtime.CompilerServices;

namespace uniffi.player;

internal class FfiConverterTypeUpscalerPreset: FfiConverterRustBuffer<UpscalerPreset>
{
    public static FfiConverterTypeUpscalerPreset INSTANCE = new FfiConverterTypeUpscalerPreset();

    public override UpscalerPreset Read(BigEndianStream stream)
    {
        // Wire 0 becomes -1 and anything above 5 is undefined; both throw.
        var value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(UpscalerPreset), value))
        {
            return (UpscalerPreset)value;
        }
        // The value in the message is already shifted, so a wire 7 is reported as 6.
        throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeUpscalerPreset.Read()", value));
    }

    public override int AllocationSize(UpscalerPreset value)
    {
        return 4;
    }

    public override void Write(UpscalerPreset value, BigEndianStream stream)
    {
        stream.WriteInt(((int)value) + 1);
    }
}
