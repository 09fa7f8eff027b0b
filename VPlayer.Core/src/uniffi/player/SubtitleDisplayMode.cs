/*
 * Reads and writes SubtitleDisplayMode as a single int that is one above the enum ordinal. Read
 * undoes the offset and checks the result against the enum's defined members before casting.
 */
using System;
using System.Runtime.CompilerServices;

namespace uniffi.player;

internal class FfiConverterTypeSubtitleDisplayMode: FfiConverterRustBuffer<SubtitleDisplayMode>
{
    public static FfiConverterTypeSubtitleDisplayMode INSTANCE = new FfiConverterTypeSubtitleDisplayMode();

    public override SubtitleDisplayMode Read(BigEndianStream stream)
    {
        // Wire 0 or anything above 4 maps to an undefined member and throws.
        var value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(SubtitleDisplayMode), value))
        {
            return (SubtitleDisplayMode)value;
        }
        throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeSubtitleDisplayMode.Read()", value));
    }

    public override int AllocationSize(SubtitleDisplayMode value)
    {
        return 4;
    }

    /// <summary>
    /// Write does no range check of its own; for example, ordinal 2 goes out as 3, which Read turns
    /// back into 2.
    /// </summary>
    public override void Write(SubtitleDisplayMode value, BigEndianStream stream)
    {
        stream.WriteInt(((int)value) + 1);
    }
}
