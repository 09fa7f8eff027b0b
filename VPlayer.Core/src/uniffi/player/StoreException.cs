/*
 * Defines the store error raised across the native boundary together with its buffer converter:
 * one Storage variant carrying a string, encoded as a 4-byte tag of 1 followed by that string.
 */
using System;
using System.Runtime.CompilerServices;

namespace uniffi.player;

internal class StoreException: UniffiException {
    /// <summary>
    /// Without an access modifier these constructors are private, so only nested variants such as
    /// Storage can call them.
    /// </summary>
    StoreException(): base() {}
    StoreException(String message): base(message) {}

    // Each variant is a nested class
    public class Storage(string v1) : StoreException($"@v1={v1}"
        ) {
            public string v1 = v1;
        }
}


internal class FfiConverterTypeStoreError : FfiConverterRustBuffer<StoreException>, CallStatusErrorHandler<StoreException> {
    public static FfiConverterTypeStoreError INSTANCE = new FfiConverterTypeStoreError();

    public override StoreException Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch (value) {
            case 1:
                return new StoreException.Storage(
                    FfiConverterString.INSTANCE.Read(stream));
            default:
                // Only tag 1 is known; any other value throws, with the stream already just past
                // the tag.
                throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeStoreError.Read()", value));
        }
    }

    public override int AllocationSize(StoreException value)
    {
        // Example: a Storage error sizes as 4 for the tag plus the string converter's size for v1.
        // A null value, or any StoreException that is not a Storage, fails this test and throws.
        if (value is StoreException.Storage) {
            var castedValue = (StoreException.Storage)value;
            return 4
                + FfiConverterString.INSTANCE.AllocationSize(castedValue.v1);
        }
        throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeStoreError.AllocationSize()", value));
    }

    public override void Write(StoreException value, BigEndianStream stream) {
        if (value is StoreException.Storage) {
            var castedValue = (StoreException.Storage)value;
            stream.WriteInt(1);
            FfiConverterString.INSTANCE.Write(castedValue.v1, stream);
            return;
        }
        throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeStoreError.Write()", value));
    }
}
