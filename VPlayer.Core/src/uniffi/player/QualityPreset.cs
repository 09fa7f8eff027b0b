/*
 * Converts QualityPreset to and from a single int on the stream. Write sends the ordinal plus one,
 * and Read subtracts one and rejects any result the enum does not define, so the two offsets must
 * stay in step.
 */
using System;
using System.Runtime.CompilerServices;

namespace uniffi.player;

internal class FfiConverterTypeQualityPreset: FfiConverterRustBuffer<QualityPreset>
{
    public static FfiConverterTypeQualityPreset INSTANCE = new FfiConverterTypeQualityPreset();

    public override QualityPreset Read(BigEndianStream stream)
    {
        // Subtracting 1 maps the wire value back to the ordinal. A wire 0 becomes -1, which
        // IsDefined rejects.
        var value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(QualityPreset), value))
        {
            return (QualityPreset)value;
        }
        // The message reports the value after the shift, so a wire 5 shows as 4.
        throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeQualityPreset.Read()", value));
    }

    public override int AllocationSize(QualityPreset value)
    {
        return 4;
    }

    public override void Write(QualityPreset value, BigEndianStream stream)
    {
        stream.WriteInt(((int)value) + 1);
    }
}
