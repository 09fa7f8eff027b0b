/*
 * Encodes TrackSource as one int, one above its ordinal, and decodes it by subtracting one. Read
 * then checks that the enum defines the result before casting.
 */
using System;
using System.Runtime.CompilerServices;

namespace uniffi.player;

internal class FfiConverterTypeTrackSource: FfiConverterRustBuffer<TrackSource>
{
    public static FfiConverterTypeTrackSource INSTANCE = new FfiConverterTypeTrackSource();

    public override TrackSource Read(BigEndianStream stream)
    {
        // Anything outside 1..3 fails IsDefined and throws.
        var value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(TrackSource), value))
        {
            return (TrackSource)value;
        }
        throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTrackSource.Read()", value));
    }

    public override int AllocationSize(TrackSource value)
    {
        // Returns a constant 4 for every member, matching the single int that Write emits and Read
        // consumes.
        return 4;
    }

    public override void Write(TrackSource value, BigEndianStream stream)
    {
        stream.WriteInt(((int)value) + 1);
    }
}
