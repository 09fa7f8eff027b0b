/*
 * Supplies the runtime that every generated call leans on: the buffer and status structs shared
 * with the native library, a big-endian stream over buffer memory, converters between C# values
 * and their wire form, and the call helpers that turn a status into a return value or an
 * exception. A typical call lowers its arguments through converters, runs the native function
 * under RustCallWithError with a zeroed status, and then lifts the result, freeing each returned
 * buffer once. Record and string converters lower through RustBuffer.Alloc and AsWriteableStream
 * and lift through AsStream and Free, so ownership of a buffer passes to whichever side receives
 * it.
 */
#nullable enable

using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace uniffi.player;

/// <summary>
/// A byte buffer owned by the library. Sequential layout gives capacity, len and data in the order
/// the library reads them. A buffer that a call returns belongs to the caller and is freed once.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct RustBuffer
{
    /// <summary>
    /// Bytes reserved; AsWriteableStream allows writes up to this many and no further.
    /// </summary>
    public ulong capacity;
    /// <summary>
    /// Bytes in use; AsStream exposes only these, and writers set this after writing.
    /// </summary>
    public ulong len;
    /// <summary>
    /// May be zero for an empty buffer, which Alloc accepts when the requested size is 0.
    /// </summary>
    public IntPtr data;

    /// <summary>
    /// Convert.ToUInt64 throws OverflowException for a negative size before any native call. The
    /// null check applies only when size &gt; 0, since an empty buffer need not point anywhere.
    /// </summary>
    public static RustBuffer Alloc(int size)
    {
        return _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
        {
            var buffer = _UniFFILib.ffi_player_rustbuffer_alloc(Convert.ToUInt64(size), ref status);
            if (buffer.data == IntPtr.Zero && size > 0)
            {
                throw new InternalException("RustBuffer.Alloc() returned null data pointer");
            }
            return buffer;
        });
    }

    /// <summary>
    /// Takes the struct by value; after freeing, other copies still hold the same data pointer and
    /// must be neither read nor freed again.
    /// </summary>
    public static void Free(RustBuffer buffer)
    {
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
        {
            _UniFFILib.ffi_player_rustbuffer_free(buffer, ref status);
        });
    }

    /// <summary>
    /// A read-only view of the first len bytes that reads native memory in place, so it is usable
    /// only until Free.
    /// </summary>
    public unsafe BigEndianStream AsStream()
    {
        return new BigEndianStream(new UnmanagedMemoryStream((byte*)data.ToPointer(), Convert.ToInt64(len)));
    }

    /// <summary>
    /// Starts at length 0 and may grow up to capacity; a write beyond capacity throws
    /// NotSupportedException instead of growing the memory.
    /// </summary>
    public unsafe BigEndianStream AsWriteableStream()
    {
        return new BigEndianStream(new UnmanagedMemoryStream((byte*)data.ToPointer(), 0, Convert.ToInt64(capacity), FileAccess.Write));
    }
}

/// <summary>
/// code is 0 on success, 1 when error_buf holds the declared error, 2 when it holds a message.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct UniffiRustCallStatus
{
    public sbyte code;
    public RustBuffer error_buf;

    /// <summary>
    /// new UniffiRustCallStatus() has code 0, so the helpers start from success and rely on the
    /// library to set any other code.
    /// </summary>
    public bool IsSuccess() => code == 0;
    public bool IsError() => code == 1;
    public bool IsPanic() => code == 2;
}

internal class UniffiException : Exception
{
    public UniffiException() : base() { }
    public UniffiException(string message) : base(message) { }
}

/// <summary>
/// Raised for faults in the bridge itself: panics, undeclared errors, failed allocations, leftover
/// bytes and unknown codes.
/// </summary>
internal class InternalException(string message) : UniffiException(message) { }

internal class UniffiContractVersionException(string message) : UniffiException(message) { }

internal class UniffiContractChecksumException(string message) : UniffiException(message) { }

/// <summary>
/// Reads and writes the serialized form: big-endian numbers with no padding and no tags.
/// </summary>
internal class BigEndianStream(Stream stream)
{
    /// <summary>
    /// True while unread bytes remain; LiftFromRustBuffer uses it to reject leftovers after a read.
    /// </summary>
    public bool HasRemaining() => (stream.Length - stream.Position) > 0;
    public long Position { get => stream.Position; set => stream.Position = value; }

    public void WriteBytes(byte[] value) => stream.Write(value, 0, value.Length);
    public void WriteByte(byte value) => stream.WriteByte(value);
    public void WriteUShort(ushort value) => WriteBig(value, 2);
    public void WriteUInt(uint value) => WriteBig(value, 4);
    public void WriteULong(ulong value) => WriteBig(value, 8);
    public void WriteSByte(sbyte value) => stream.WriteByte((byte)value);
    /// <summary>
    /// Casting through uint keeps the bit pattern: -1 is written as FF FF FF FF and ReadInt turns
    /// it back into -1.
    /// </summary>
    public void WriteInt(int value) => WriteUInt((uint)value);
    public void WriteLong(long value) => WriteULong((ulong)value);
    /// <summary>
    /// Writes the float's IEEE bit pattern, so every value including NaN round-trips exactly.
    /// </summary>
    public void WriteFloat(float value) => WriteInt(BitConverter.SingleToInt32Bits(value));
    public void WriteDouble(double value) => WriteLong(BitConverter.DoubleToInt64Bits(value));

    /// <summary>
    /// ReadExactly throws EndOfStreamException if fewer than length bytes remain; a negative length
    /// fails already at the array allocation.
    /// </summary>
    public byte[] ReadBytes(int length)
    {
        var result = new byte[length];
        stream.ReadExactly(result);
        return result;
    }

    /// <summary>
    /// Stream.ReadByte returns -1 at the end, which becomes an InternalException rather than being
    /// cast to a byte of 255.
    /// </summary>
    public byte ReadByte()
    {
        var value = stream.ReadByte();
        if (value < 0)
        {
            throw new InternalException("BigEndianStream: read past the end of the buffer");
        }
        return (byte)value;
    }

    public ushort ReadUShort() => (ushort)ReadBig(2);
    public uint ReadUInt() => (uint)ReadBig(4);
    public ulong ReadULong() => ReadBig(8);
    public sbyte ReadSByte() => (sbyte)ReadByte();
    public int ReadInt() => (int)ReadUInt();
    public long ReadLong() => (long)ReadULong();
    public float ReadFloat() => BitConverter.Int32BitsToSingle(ReadInt());
    public double ReadDouble() => BitConverter.Int64BitsToDouble(ReadLong());

    /// <summary>
    /// Emits the most significant byte first. Example: WriteUInt(258) runs shifts 24, 16, 8 and 0
    /// and writes 00 00 01 02.
    /// </summary>
    private void WriteBig(ulong value, int size)
    {
        for (var shift = (size - 1) * 8; shift >= 0; shift -= 8)
        {
            stream.WriteByte((byte)(value >> shift));
        }
    }

    /// <summary>
    /// Builds the value by shifting left one byte per read, so 00 00 01 02 yields 258; a short
    /// buffer throws from ReadByte partway through.
    /// </summary>
    private ulong ReadBig(int size)
    {
        ulong value = 0;
        for (var i = 0; i < size; i++)
        {
            value = (value << 8) | ReadByte();
        }
        return value;
    }
}

/// <summary>
/// Read, AllocationSize and Write have one overload each, because converters bind them as method
/// groups.
/// </summary>
internal abstract class FfiConverter<CsType, FfiType>
{
    public abstract CsType Lift(FfiType value);
    public abstract FfiType Lower(CsType value);
    public abstract CsType Read(BigEndianStream stream);
    public abstract int AllocationSize(CsType value);
    public abstract void Write(CsType value, BigEndianStream stream);

    /// <summary>
    /// Allocates once from AllocationSize, then sets len from the stream position so it records the
    /// bytes actually written. If AllocationSize is too small, Write throws at capacity and the
    /// catch frees the buffer before rethrowing, so the caller never receives a half-written
    /// buffer.
    /// </summary>
    public RustBuffer LowerIntoRustBuffer(CsType value)
    {
        var rbuf = RustBuffer.Alloc(AllocationSize(value));
        try
        {
            var stream = rbuf.AsWriteableStream();
            Write(value, stream);
            rbuf.len = Convert.ToUInt64(stream.Position);
            return rbuf;
        }
        catch
        {
            RustBuffer.Free(rbuf);
            throw;
        }
    }

    /// <summary>
    /// Takes ownership: the finally frees the buffer whether Read succeeds, throws, or leaves bytes
    /// unread. Example: a 14-byte AudioParams buffer ends at position 14 and passes the leftover
    /// check.
    /// </summary>
    protected CsType LiftFromRustBuffer(RustBuffer rbuf)
    {
        var stream = rbuf.AsStream();
        try
        {
            var item = Read(stream);
            if (stream.HasRemaining())
            {
                throw new InternalException("junk remaining in buffer after lifting, something is very wrong!!");
            }
            return item;
        }
        finally
        {
            RustBuffer.Free(rbuf);
        }
    }
}

/// <summary>
/// Lift reads the whole buffer and then frees it; Lower allocates AllocationSize bytes and writes.
/// </summary>
internal abstract class FfiConverterRustBuffer<CsType> : FfiConverter<CsType, RustBuffer>
{
    public override CsType Lift(RustBuffer value) => LiftFromRustBuffer(value);
    public override RustBuffer Lower(CsType value) => LowerIntoRustBuffer(value);
}

/// <summary>
/// Primitives pass by value at the top level; inside a buffer each takes its fixed size.
/// </summary>
internal abstract class FfiConverterPrimitive<T>(int size, Func<BigEndianStream, T> read, Action<BigEndianStream, T> write) : FfiConverter<T, T>
{
    /// <summary>
    /// Identity both ways: the value crosses the boundary unchanged and no buffer is involved.
    /// </summary>
    public override T Lift(T value) => value;
    public override T Lower(T value) => value;
    public override T Read(BigEndianStream stream) => read(stream);
    public override int AllocationSize(T value) => size;
    public override void Write(T value, BigEndianStream stream) => write(stream, value);
}

internal class FfiConverterUInt8() : FfiConverterPrimitive<byte>(1, s => s.ReadByte(), (s, v) => s.WriteByte(v))
{
    public static FfiConverterUInt8 INSTANCE = new FfiConverterUInt8();
}

internal class FfiConverterUInt16() : FfiConverterPrimitive<ushort>(2, s => s.ReadUShort(), (s, v) => s.WriteUShort(v))
{
    public static FfiConverterUInt16 INSTANCE = new FfiConverterUInt16();
}

internal class FfiConverterInt32() : FfiConverterPrimitive<int>(4, s => s.ReadInt(), (s, v) => s.WriteInt(v))
{
    public static FfiConverterInt32 INSTANCE = new FfiConverterInt32();
}

internal class FfiConverterUInt32() : FfiConverterPrimitive<uint>(4, s => s.ReadUInt(), (s, v) => s.WriteUInt(v))
{
    public static FfiConverterUInt32 INSTANCE = new FfiConverterUInt32();
}

internal class FfiConverterInt64() : FfiConverterPrimitive<long>(8, s => s.ReadLong(), (s, v) => s.WriteLong(v))
{
    public static FfiConverterInt64 INSTANCE = new FfiConverterInt64();
}

internal class FfiConverterUInt64() : FfiConverterPrimitive<ulong>(8, s => s.ReadULong(), (s, v) => s.WriteULong(v))
{
    public static FfiConverterUInt64 INSTANCE = new FfiConverterUInt64();
}

internal class FfiConverterFloat() : FfiConverterPrimitive<float>(4, s => s.ReadFloat(), (s, v) => s.WriteFloat(v))
{
    public static FfiConverterFloat INSTANCE = new FfiConverterFloat();
}

internal class FfiConverterDouble() : FfiConverterPrimitive<double>(8, s => s.ReadDouble(), (s, v) => s.WriteDouble(v))
{
    public static FfiConverterDouble INSTANCE = new FfiConverterDouble();
}

/// <summary>
/// A bool crosses the boundary as an sbyte, 0 or 1, and takes one byte inside a buffer.
/// </summary>
internal class FfiConverterBoolean : FfiConverter<bool, sbyte>
{
    public static FfiConverterBoolean INSTANCE = new FfiConverterBoolean();

    /// <summary>
    /// Any nonzero byte counts as true, though Lower only ever produces 0 or 1.
    /// </summary>
    public override bool Lift(sbyte value) => value != 0;
    public override sbyte Lower(bool value) => value ? (sbyte)1 : (sbyte)0;
    public override bool Read(BigEndianStream stream) => Lift(stream.ReadSByte());
    public override int AllocationSize(bool value) => 1;
    public override void Write(bool value, BigEndianStream stream) => stream.WriteSByte(Lower(value));
}

/// <summary>
/// A top-level string is a buffer of bare UTF-8 whose len is the byte count. Inside a buffer it
/// takes a 4-byte length prefix.
/// </summary>
internal class FfiConverterString : FfiConverter<string, RustBuffer>
{
    public static FfiConverterString INSTANCE = new FfiConverterString();

    /// <summary>
    /// len is converted to int, so a len above int.MaxValue throws OverflowException; the finally
    /// frees the buffer even then.
    /// </summary>
    public override unsafe string Lift(RustBuffer value)
    {
        try
        {
            return Encoding.UTF8.GetString((byte*)value.data.ToPointer(), Convert.ToInt32(value.len));
        }
        finally
        {
            RustBuffer.Free(value);
        }
    }

    public override RustBuffer Lower(string value)
    {
        // Allocates exactly the byte count and writes no prefix, unlike Write. Example: é gives 2
        // bytes, so len is 2.
        var bytes = Encoding.UTF8.GetBytes(value);
        var rbuf = RustBuffer.Alloc(bytes.Length);
        rbuf.AsWriteableStream().WriteBytes(bytes);
        rbuf.len = Convert.ToUInt64(bytes.Length);
        return rbuf;
    }

    /// <summary>
    /// Reads a signed 4-byte length and then that many bytes; the length counts bytes, not
    /// characters.
    /// </summary>
    public override string Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        return Encoding.UTF8.GetString(stream.ReadBytes(length));
    }

    /// <summary>
    /// Uses the UTF-8 byte count: héllo has 5 characters but 6 bytes, so it takes 4 + 6 = 10.
    /// </summary>
    public override int AllocationSize(string value) => 4 + Encoding.UTF8.GetByteCount(value);

    public override void Write(string value, BigEndianStream stream)
    {
        var bytes = Encoding.UTF8.GetBytes(value);
        stream.WriteInt(bytes.Length);
        stream.WriteBytes(bytes);
    }
}

/// <summary>
/// Bytes carry their own 4-byte length prefix, at the top level too.
/// </summary>
internal class FfiConverterByteArray : FfiConverterRustBuffer<byte[]>
{
    public static FfiConverterByteArray INSTANCE = new FfiConverterByteArray();

    public override byte[] Read(BigEndianStream stream) => stream.ReadBytes(stream.ReadInt());
    /// <summary>
    /// An empty array still takes 4 bytes for its zero length.
    /// </summary>
    public override int AllocationSize(byte[] value) => 4 + value.Length;

    public override void Write(byte[] value, BigEndianStream stream)
    {
        stream.WriteInt(value.Length);
        stream.WriteBytes(value);
    }
}

internal static class FfiConverterExtensions
{
    /// <summary>
    /// Runs the action on each item in index order; an exception stops the loop at that item.
    /// </summary>
    public static void ForEach<T>(this T[] items, Action<T> action)
    {
        foreach (var item in items)
        {
            action(item);
        }
    }
}

internal static class _UniffiHelpers
{
    /// <summary>
    /// The status is passed by ref so the native call can fill it in place.
    /// </summary>
    public delegate void RustCallAction(ref UniffiRustCallStatus status);
    public delegate U RustCallFunc<out U>(ref UniffiRustCallStatus status);

    /// <summary>
    /// Code 0 returns the value, code 1 throws the declared error that errorHandler lifts, and
    /// code 2 throws the library's panic message.
    /// </summary>
    public static U RustCallWithError<U, E>(CallStatusErrorHandler<E> errorHandler, RustCallFunc<U> callback)
        where E : UniffiException
    {
        // Zeroed, so code starts as success and error_buf as an empty buffer.
        var status = new UniffiRustCallStatus();
        var result = callback(ref status);
        if (status.IsSuccess())
        {
            return result;
        }
        else if (status.IsError())
        {
            // The handler takes ownership of error_buf and builds the exception that is thrown
            // here.
            throw errorHandler.Lift(status.error_buf);
        }
        else if (status.IsPanic())
        {
            // The message is a top-level string; an empty buffer carries none.
            if (status.error_buf.len > 0)
            {
                throw new InternalException(FfiConverterString.INSTANCE.Lift(status.error_buf));
            }
            throw new InternalException("Rust panic");
        }
        // Any other code, such as 3 or -1, ends here with the code in the message.
        throw new InternalException($"Unknown RustCallStatus code: {status.code}");
    }

    public static void RustCallWithError<E>(CallStatusErrorHandler<E> errorHandler, RustCallAction callback)
        where E : UniffiException
    {
        // Wraps the action to return 0 so it reuses the status checks of the value overload.
        RustCallWithError(errorHandler, (ref UniffiRustCallStatus status) =>
        {
            callback(ref status);
            return 0;
        });
    }

    public static U RustCall<U>(RustCallFunc<U> callback)
    {
        // For calls that declare no error type; code 1 goes to NoErrorHandler.
        return RustCallWithError(NoErrorHandler.INSTANCE, callback);
    }

    public static void RustCall(RustCallAction callback)
    {
        RustCallWithError(NoErrorHandler.INSTANCE, callback);
    }

    /// <summary>
    /// A call that declares no error treats code 1 as a fault of the library.
    /// </summary>
    private class NoErrorHandler : CallStatusErrorHandler<UniffiException>
    {
        public static NoErrorHandler INSTANCE = new NoErrorHandler();

        /// <summary>
        /// Frees error_buf without reading it, since there is no declared error type to lift it
        /// into.
        /// </summary>
        public UniffiException Lift(RustBuffer error_buf)
        {
            RustBuffer.Free(error_buf);
            return new InternalException("library returned an undeclared error");
        }
    }
}
