/*
 * Wraps a native pointer to a URL refresh provider so that managed code can call it and free it
 * exactly once. A call counter holds the owner's reference plus one reference for each call in
 * flight. The pointer is freed only when Destroy has run and every call has finished. Each call
 * hands native code a fresh clone of the pointer. The converter below sends managed providers to
 * native code as handle-map entries, and wraps native pointers it receives in this class.
 */
#pragma warning disable 419,472,612,1573

using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace uniffi.player {
internal class UrlRefreshProviderImpl : UrlRefreshProvider, IDisposable {
    protected IntPtr pointer;
    private int _wasDestroyed;
    /// <summary>
    /// Starts at 1 for the owner's reference and reaches 0 only after Destroy and all in-flight
    /// calls are done. For example, a call moves it from 1 to 2, Destroy during that call moves it
    /// to 1, and the end of the call moves it to 0 and frees the pointer.
    /// </summary>
    private long _callCounter = 1;

    public UrlRefreshProviderImpl(IntPtr pointer) {
        this.pointer = pointer;
    }

    ~UrlRefreshProviderImpl() {
        Destroy();
    }

    protected void FreeRustArcPtr() {
        _UniffiHelpers.RustCall(FreePointer);
    }

    protected IntPtr CloneRustArcPtr() {
        return _UniffiHelpers.RustCall(ClonePointer);
    }

    public void Destroy() {
        // Only the first Destroy, whether from Dispose or the finalizer, drops the owner's count;
        // any later Destroy does nothing.
        if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0) {
            if (Interlocked.Decrement(ref _callCounter) == 0L) {
                FreeRustArcPtr();
            }
        }
    }

    public void Dispose() {
        Destroy();
        GC.SuppressFinalize(this);
    }

    private void IncrementCallCounter() {
        long prev;
        // At 0 the pointer is already freed, so the call is refused. The compare-exchange retries
        // if another thread changed the counter between the read and the write.
        do {
            prev = Interlocked.Read(ref _callCounter);
            if (prev == 0L) {
                throw new ObjectDisposedException($"'{GetType().Name}' object has already been destroyed");
            }
            if (prev == Int64.MaxValue) {
                throw new OverflowException($"'{GetType().Name}' call counter would overflow");
            }
            // Add one to the call counter while ensuring the counter was not updated
            // by a different thread in the meantime.
        } while (Interlocked.CompareExchange(ref _callCounter, prev + 1L, prev) != prev);
    }

    private void DecrementCallCounter() {
        if (Interlocked.Decrement(ref _callCounter) == 0L) {
            FreeRustArcPtr();
        }
    }

    internal void CallWithPointer(Action<IntPtr> action) {
        IncrementCallCounter();
        try {
            // The decrement in finally runs even when the native call throws, so a failing call
            // still releases its count.
            action(CloneRustArcPtr());
        } finally {
            DecrementCallCounter();
        }
    }

    internal T CallWithPointer<T>(Func<IntPtr, T> func) {
        IncrementCallCounter();
        try {
            return func(CloneRustArcPtr());
        } finally {
            DecrementCallCounter();
        }
    }

    public MediaSource? RefreshUrl(string cacheKey, string expiredUri, string reason) {
        return CallWithPointer(thisPtr => FfiConverterOptionalTypeMediaSource.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_player_fn_method_urlrefreshprovider_refresh_url(thisPtr, FfiConverterString.INSTANCE.Lower(cacheKey), FfiConverterString.INSTANCE.Lower(expiredUri), FfiConverterString.INSTANCE.Lower(reason), ref _status))));
    }

    private void FreePointer(ref UniffiRustCallStatus status) {
        _UniFFILib.uniffi_player_fn_free_urlrefreshprovider(pointer, ref status);
    }

    private IntPtr ClonePointer(ref UniffiRustCallStatus status) {
        return _UniFFILib.uniffi_player_fn_clone_urlrefreshprovider(pointer, ref status);
    }
}
/// <summary>
/// Lower and Lift are not inverses. Lower stores a managed provider in handleMap and sends its
/// handle, while Lift wraps a native pointer in a new UrlRefreshProviderImpl.
/// </summary>
class FfiConverterTypeUrlRefreshProvider: FfiConverter<UrlRefreshProvider, IntPtr> {
    public static FfiConverterTypeUrlRefreshProvider INSTANCE = new FfiConverterTypeUrlRefreshProvider();

    public ConcurrentHandleMap<UrlRefreshProvider> handleMap = new ConcurrentHandleMap<UrlRefreshProvider>();

    public override IntPtr Lower(UrlRefreshProvider value) {
        return (IntPtr)this.handleMap.Insert(value);
    }

    public override UrlRefreshProvider Lift(IntPtr value) {
        return new UrlRefreshProviderImpl(value);
    }

    public override UrlRefreshProvider Read(BigEndianStream stream) {
        return Lift(new IntPtr(stream.ReadLong()));
    }

    public override int AllocationSize(UrlRefreshProvider value) {
        return 8;
    }

    public override void Write(UrlRefreshProvider value, BigEndianStream stream) {
        stream.WriteLong(Lower(value).ToInt64());
    }

}
}
