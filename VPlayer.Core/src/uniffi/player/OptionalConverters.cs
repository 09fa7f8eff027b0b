/*
 * Encodes and decodes optional values for the native boundary by putting a one-byte presence flag
 * in front of the value's normal encoding. Every class here follows the same pattern for a
 * different payload type. Each hands the payload to that type's own converter singleton, so an
 * optional on the wire is one flag byte plus whatever the inner converter emits. Write puts 0 for
 * null, or 1 followed by the payload; Read takes any non-zero flag as present and then reads the
 * payload; AllocationSize returns 1, or 1 plus the inner size. The three methods must stay in
 * step, because a buffer sized by AllocationSize is filled by Write and later consumed by Read.
 */
using System;
using System.Runtime.CompilerServices;

namespace uniffi.player;

/// <summary>
/// Value-type optionals such as this one take a nullable struct. The explicit casts in
/// AllocationSize and Write unwrap it only on the branch where it has already been checked as
/// non-null.
/// </summary>
internal class FfiConverterOptionalInt32: FfiConverterRustBuffer<int?> {
    /// <summary>
    /// Shared instance used wherever an optional 32-bit integer is encoded; the class keeps no
    /// state, so one instance serves all callers.
    /// </summary>
    public static FfiConverterOptionalInt32 INSTANCE = new FfiConverterOptionalInt32();

    public override int? Read(BigEndianStream stream) {
        // Only a zero flag means absent. Any other byte value, not just 1, is taken as present,
        // and the payload is read straight after it from the same stream.
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterInt32.INSTANCE.Read(stream);
    }

    public override int AllocationSize(int? value) {
        if (value == null) {
            // Null costs exactly one byte, the 0 flag, with no payload behind it. A present value
            // costs that byte plus the inner size, so the count matches what Write emits byte for
            // byte.
            return 1;
        } else {
            return 1 + FfiConverterInt32.INSTANCE.AllocationSize((int)value);
        }
    }

    public override void Write(int? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            // The flag has to go before the payload because Read consumes the flag first to decide
            // whether a payload follows at all.
            stream.WriteByte(1);
            FfiConverterInt32.INSTANCE.Write((int)value, stream);
        }
    }
}


/// <summary>
/// Same layout as the 32-bit case; the event converter uses this one for the optional signature of
/// a failed custom shader.
/// </summary>
internal class FfiConverterOptionalUInt64: FfiConverterRustBuffer<ulong?> {
    public static FfiConverterOptionalUInt64 INSTANCE = new FfiConverterOptionalUInt64();

    public override ulong? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterUInt64.INSTANCE.Read(stream);
    }

    public override int AllocationSize(ulong? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterUInt64.INSTANCE.AllocationSize((ulong)value);
        }
    }

    public override void Write(ulong? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterUInt64.INSTANCE.Write((ulong)value, stream);
        }
    }
}


internal class FfiConverterOptionalInt64: FfiConverterRustBuffer<long?> {
    public static FfiConverterOptionalInt64 INSTANCE = new FfiConverterOptionalInt64();

    public override long? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterInt64.INSTANCE.Read(stream);
    }

    public override int AllocationSize(long? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterInt64.INSTANCE.AllocationSize((long)value);
        }
    }

    public override void Write(long? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterInt64.INSTANCE.Write((long)value, stream);
        }
    }
}


internal class FfiConverterOptionalFloat : FfiConverterRustBuffer<float?> {
    public static FfiConverterOptionalFloat INSTANCE = new FfiConverterOptionalFloat();

    public override float? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterFloat.INSTANCE.Read(stream);
    }

    public override int AllocationSize(float? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterFloat.INSTANCE.AllocationSize((float)value);
        }
    }

    public override void Write(float? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterFloat.INSTANCE.Write((float)value, stream);
        }
    }
}


/// <summary>
/// A present false and a null are told apart by the flag byte, not by the boolean payload: null
/// writes just 0, while false writes 1 and then the boolean converter's encoding.
/// </summary>
internal class FfiConverterOptionalBoolean: FfiConverterRustBuffer<bool?> {
    public static FfiConverterOptionalBoolean INSTANCE = new FfiConverterOptionalBoolean();

    public override bool? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterBoolean.INSTANCE.Read(stream);
    }

    public override int AllocationSize(bool? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterBoolean.INSTANCE.AllocationSize((bool)value);
        }
    }

    public override void Write(bool? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterBoolean.INSTANCE.Write((bool)value, stream);
        }
    }
}


/// <summary>
/// Reference-type payloads from here on need no cast, since the nullable annotation does not change
/// the runtime type. The event converter uses this one for the optional reason of a state change.
/// </summary>
internal class FfiConverterOptionalString: FfiConverterRustBuffer<String?> {
    public static FfiConverterOptionalString INSTANCE = new FfiConverterOptionalString();

    public override String? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterString.INSTANCE.Read(stream);
    }

    public override int AllocationSize(String? value) {
        if (value == null) {
            return 1;
        } else {
            // An empty string counts as present, not null, so it still takes the 1 flag plus
            // whatever the string converter emits for it.
            return 1 + FfiConverterString.INSTANCE.AllocationSize(value);
        }
    }

    public override void Write(String? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterString.INSTANCE.Write(value, stream);
        }
    }
}


/// <summary>
/// A zero-length array is likewise present and distinct from null: it gets the 1 flag and the array
/// converter's encoding, not a lone 0.
/// </summary>
internal class FfiConverterOptionalByteArray: FfiConverterRustBuffer<byte[]?> {
    public static FfiConverterOptionalByteArray INSTANCE = new FfiConverterOptionalByteArray();

    public override byte[]? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterByteArray.INSTANCE.Read(stream);
    }

    public override int AllocationSize(byte[]? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterByteArray.INSTANCE.AllocationSize(value);
        }
    }

    public override void Write(byte[]? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterByteArray.INSTANCE.Write(value, stream);
        }
    }
}


/// <summary>
/// The optionals for records and objects below pass the whole value to their type converters. Any
/// change to those converters' layout therefore carries through here without edits.
/// </summary>
internal class FfiConverterOptionalTypeUrlRefreshProvider: FfiConverterRustBuffer<UrlRefreshProvider?> {
    public static FfiConverterOptionalTypeUrlRefreshProvider INSTANCE = new FfiConverterOptionalTypeUrlRefreshProvider();

    public override UrlRefreshProvider? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeUrlRefreshProvider.INSTANCE.Read(stream);
    }

    public override int AllocationSize(UrlRefreshProvider? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeUrlRefreshProvider.INSTANCE.AllocationSize(value);
        }
    }

    public override void Write(UrlRefreshProvider? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeUrlRefreshProvider.INSTANCE.Write(value, stream);
        }
    }
}


internal class FfiConverterOptionalTypeEnhancementActivity: FfiConverterRustBuffer<EnhancementActivity?> {
    public static FfiConverterOptionalTypeEnhancementActivity INSTANCE = new FfiConverterOptionalTypeEnhancementActivity();

    public override EnhancementActivity? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeEnhancementActivity.INSTANCE.Read(stream);
    }

    public override int AllocationSize(EnhancementActivity? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeEnhancementActivity.INSTANCE.AllocationSize(value);
        }
    }

    public override void Write(EnhancementActivity? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeEnhancementActivity.INSTANCE.Write(value, stream);
        }
    }
}


internal class FfiConverterOptionalTypeHistoryItem: FfiConverterRustBuffer<HistoryItem?> {
    public static FfiConverterOptionalTypeHistoryItem INSTANCE = new FfiConverterOptionalTypeHistoryItem();

    public override HistoryItem? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeHistoryItem.INSTANCE.Read(stream);
    }

    public override int AllocationSize(HistoryItem? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeHistoryItem.INSTANCE.AllocationSize(value);
        }
    }

    public override void Write(HistoryItem? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeHistoryItem.INSTANCE.Write(value, stream);
        }
    }
}


internal class FfiConverterOptionalTypeMediaInfo: FfiConverterRustBuffer<MediaInfo?> {
    public static FfiConverterOptionalTypeMediaInfo INSTANCE = new FfiConverterOptionalTypeMediaInfo();

    public override MediaInfo? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeMediaInfo.INSTANCE.Read(stream);
    }

    public override int AllocationSize(MediaInfo? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeMediaInfo.INSTANCE.AllocationSize(value);
        }
    }

    public override void Write(MediaInfo? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeMediaInfo.INSTANCE.Write(value, stream);
        }
    }
}
