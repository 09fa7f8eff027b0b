/*
 * Wraps native objects behind C# classes and turns those wrappers into raw pointers and back for
 * the FFI layer. Each wrapper holds a native pointer and a call counter that starts at 1 for the
 * wrapper's own reference. Every native method goes through CallWithPointer, which raises the
 * counter, passes the native side a freshly cloned pointer, then lowers the counter again. The
 * native object is freed only once Destroy has run and no call is still in flight. Each converter
 * class lowers a wrapper through CallWithPointer, lifts a pointer by wrapping it in a new object,
 * and serialises it as one 64-bit long.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Immutable;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Diagnostics.CodeAnalysis;

namespace uniffi.player{
/// <summary>
/// Converts MediaStore wrappers to and from native pointers; the wire form is a single 64-bit
/// value.
/// </summary>
internal class FfiConverterTypeMediaStore: FfiConverter<MediaStore, nint> {
    public static FfiConverterTypeMediaStore INSTANCE = new FfiConverterTypeMediaStore();

    public override nint Lower(MediaStore value) {
        return value.CallWithPointer(thisPtr => thisPtr);
    }

    public override MediaStore Lift(nint value) {
        return new MediaStore(value);
    }

    /// <summary>
    /// Reads the 64-bit value that Write emits and lifts it into a new wrapper that owns that
    /// pointer.
    /// </summary>
    public override MediaStore Read(BigEndianStream stream) {
        return Lift(new IntPtr(stream.ReadLong()));
    }

    /// <summary>
    /// Always 8 bytes, matching the single long written by Write, whatever the value.
    /// </summary>
    public override int AllocationSize(MediaStore value) {
        return 8;
    }

    public override void Write(MediaStore value, BigEndianStream stream) {
        stream.WriteLong(Lower(value).ToInt64());
    }
}
/// <summary>
/// Owns one native reference through `pointer` and frees it once the owner has destroyed the
/// wrapper and the last in-flight call has ended.
/// </summary>
internal class NativeUrlRefresh: IDisposable, INativeUrlRefresh
{
    protected nint pointer;
    /// <summary>
    /// Set from 0 to 1 exactly once, so repeated Destroy, Dispose or finalizer runs drop the
    /// owner's reference only once.
    /// </summary>
    private int _wasDestroyed = 0;
    /// <summary>
    /// Starts at 1 for the owner's reference, and each running call adds 1. For example, Destroy
    /// during one call moves it from 2 to 1, and the call's end moves it to 0 and frees the
    /// pointer.
    /// </summary>
    private long _callCounter = 1;

    public NativeUrlRefresh(nint pointer) {
        this.pointer = pointer;
    }

    /// <summary>
    /// Releases the owner's reference if Dispose was never called; Dispose suppresses this
    /// finalizer.
    /// </summary>
    ~NativeUrlRefresh() {
        
        Destroy();
    }

    /// <summary>
    /// Releases the reference held in `pointer`. It runs only when the counter reaches 0, so it
    /// runs once.
    /// </summary>
    protected void FreeRustArcPtr() {
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
            _UniFFILib.uniffi_player_fn_free_nativeurlrefresh(pointer, ref status));
    }

    /// <summary>
    /// Returns a new native pointer for each call, so the callee never consumes the wrapper's own
    /// stored pointer.
    /// </summary>
    protected nint CloneRustArcPtr() {
        return _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
            _UniFFILib.uniffi_player_fn_clone_nativeurlrefresh(pointer, ref status));
    }

    /// <summary>
    /// Removes the owner's reference. It frees at once only if no call is in progress; otherwise
    /// the last call's decrement frees it.
    /// </summary>
    public void Destroy() {
        if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0) {
			var count = Interlocked.Decrement(ref _callCounter);
            if (count == 0) {
                FreeRustArcPtr();
            }
        }
    }

    public void Dispose() {
        Destroy();
        GC.SuppressFinalize(this);
    }
	/// <summary>
	/// Uses a compare-and-swap loop, retrying whenever another thread changes the counter between
	/// the read and the swap. A count of 0 means the pointer is already freed, so it throws instead
	/// of using it.
	/// </summary>
	private void IncrementCallCounter() {
		long current;
		do {
		   current = Interlocked.Read(ref _callCounter);
		   if (current == 0) {
			   throw new ObjectDisposedException($"'{GetType().Name}' object has already been destroyed");
		   }
		   if (current == long.MaxValue) {
			   throw new OverflowException($"'{GetType().Name}' call counter would overflow");
		   }
		} while ((Interlocked.CompareExchange(ref _callCounter, current + 1, current)) != current);
	}
	/// <summary>
	/// Whichever decrement reaches 0 frees the pointer, whether it comes from Destroy or from a
	/// finishing call.
	/// </summary>
	private void DecrementCallCounter() {
		var count = Interlocked.Decrement(ref _callCounter);
		if (count == 0) {
			FreeRustArcPtr();
		}
	}

	/// <summary>
	/// The finally block restores the counter even if the action throws. Without it, the pointer
	/// would never be freed.
	/// </summary>
	internal void CallWithPointer(Action<nint> action) {
		IncrementCallCounter();
		try {
			action(CloneRustArcPtr());
		} finally {
			DecrementCallCounter();
		}
	}

	/// <summary>
	/// Same as the action form, but returns the function's result after the counter is restored.
	/// </summary>
	internal T CallWithPointer<T>(Func<nint, T> func) {
		IncrementCallCounter();
		try {
			return func(CloneRustArcPtr());
		} finally {
			DecrementCallCounter();
		}
	}

}
internal class FfiConverterTypeNativeUrlRefresh: FfiConverter<NativeUrlRefresh, nint> {
    public static FfiConverterTypeNativeUrlRefresh INSTANCE = new FfiConverterTypeNativeUrlRefresh();

    /// <summary>
    /// Returns the cloned pointer from CallWithPointer, not the stored one, so the wrapper stays
    /// valid after lowering.
    /// </summary>
    public override nint Lower(NativeUrlRefresh value) {
        return value.CallWithPointer(thisPtr => thisPtr);
    }

    /// <summary>
    /// The new wrapper takes ownership of `value` with its counter at 1.
    /// </summary>
    public override NativeUrlRefresh Lift(nint value) {
        return new NativeUrlRefresh(value);
    }

    public override NativeUrlRefresh Read(BigEndianStream stream) {
        return Lift(new IntPtr(stream.ReadLong()));
    }

    public override int AllocationSize(NativeUrlRefresh value) {
        return 8;
    }

    public override void Write(NativeUrlRefresh value, BigEndianStream stream) {
        stream.WriteLong(Lower(value).ToInt64());
    }
}
/// <summary>
/// Uses the same counted lifetime scheme as NativeUrlRefresh, plus subtitle methods that run
/// through CallWithPointer.
/// </summary>
internal class OnlineSubtitleMedia: IDisposable, IOnlineSubtitleMedia
{
    protected nint pointer;
    private int _wasDestroyed = 0;
    private long _callCounter = 1;

    public OnlineSubtitleMedia(nint pointer) {
        this.pointer = pointer;
    }

    ~OnlineSubtitleMedia() {
        
        Destroy();
    }

    protected void FreeRustArcPtr() {
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
            _UniFFILib.uniffi_player_fn_free_onlinesubtitlemedia(pointer, ref status));
    }

    protected nint CloneRustArcPtr() {
        return _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
            _UniFFILib.uniffi_player_fn_clone_onlinesubtitlemedia(pointer, ref status));
    }

    public void Destroy() {
        if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0) {
			var count = Interlocked.Decrement(ref _callCounter);
            if (count == 0) {
                FreeRustArcPtr();
            }
        }
    }

    public void Dispose() {
        Destroy();
        GC.SuppressFinalize(this);
    }
	private void IncrementCallCounter() {
		long current;
		do {
		   current = Interlocked.Read(ref _callCounter);
		   if (current == 0) {
			   throw new ObjectDisposedException($"'{GetType().Name}' object has already been destroyed");
		   }
		   if (current == long.MaxValue) {
			   throw new OverflowException($"'{GetType().Name}' call counter would overflow");
		   }
		} while ((Interlocked.CompareExchange(ref _callCounter, current + 1, current)) != current);
	}
	private void DecrementCallCounter() {
		var count = Interlocked.Decrement(ref _callCounter);
		if (count == 0) {
			FreeRustArcPtr();
		}
	}

	internal void CallWithPointer(Action<nint> action) {
		IncrementCallCounter();
		try {
			action(CloneRustArcPtr());
		} finally {
			DecrementCallCounter();
		}
	}

	internal T CallWithPointer<T>(Func<nint, T> func) {
		IncrementCallCounter();
		try {
			return func(CloneRustArcPtr());
		} finally {
			DecrementCallCounter();
		}
	}

	/// <summary>
	/// Lowers every argument, passing language through the optional-string converter so null is
	/// allowed. A native error is raised through the PlayerError converter; on success, the native
	/// 64-bit result is lifted into a long.
	/// </summary>
	public long Attach(string label, string format, string? language, byte[] bytes, bool secondary) {
		return CallWithPointer(thisPtr =>
        
        FfiConverterInt64.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypePlayerError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_onlinesubtitlemedia_attach(
        thisPtr, FfiConverterString.INSTANCE.Lower(label), FfiConverterString.INSTANCE.Lower(format), FfiConverterOptionalString.INSTANCE.Lower(language), FfiConverterByteArray.INSTANCE.Lower(bytes), FfiConverterBoolean.INSTANCE.Lower(secondary), ref _status)
))
    
    
        );
    }

    /// <summary>
    /// Has no result and no error converter, so only a general call failure surfaces.
    /// </summary>
    public void Cancel() {
        
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_onlinesubtitlemedia_cancel(
        thisPtr, ref _status)
));
        }
    

    /// <summary>
    /// Returns null when the native side reports no hash.
    /// </summary>
    public string? MovieHash() {
        return CallWithPointer(thisPtr =>
        
        FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_onlinesubtitlemedia_movie_hash(
        thisPtr, ref _status)
))
    
    
        );
    }

    
    /// <summary>
    /// Lowers the player and wraps the returned pointer in a new wrapper that starts with counter
    /// 1. A native failure surfaces as the PlayerError-converted exception, and in that case no
    /// wrapper is created.
    /// </summary>
    public static OnlineSubtitleMedia Capture(Player player) {
        return new OnlineSubtitleMedia(_UniffiHelpers.RustCallWithError(FfiConverterTypePlayerError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_constructor_onlinesubtitlemedia_capture(FfiConverterTypePlayer.INSTANCE.Lower(player), ref _status)
));
    }

}
/// <summary>
/// Lowering goes through CallWithPointer and passes on a cloned pointer; lifting wraps the given
/// pointer in a new OnlineSubtitleMedia.
/// </summary>
internal class FfiConverterTypeOnlineSubtitleMedia: FfiConverter<OnlineSubtitleMedia, nint> {
    public static FfiConverterTypeOnlineSubtitleMedia INSTANCE = new FfiConverterTypeOnlineSubtitleMedia();

    public override nint Lower(OnlineSubtitleMedia value) {
        return value.CallWithPointer(thisPtr => thisPtr);
    }

    public override OnlineSubtitleMedia Lift(nint value) {
        return new OnlineSubtitleMedia(value);
    }

    public override OnlineSubtitleMedia Read(BigEndianStream stream) {
        return Lift(new IntPtr(stream.ReadLong()));
    }

    /// <summary>
    /// Always 8 bytes, matching the single long written by Write.
    /// </summary>
    public override int AllocationSize(OnlineSubtitleMedia value) {
        return 8;
    }

    public override void Write(OnlineSubtitleMedia value, BigEndianStream stream) {
        stream.WriteLong(Lower(value).ToInt64());
    }
}
/// <summary>
/// Uses the same counted lifetime scheme as the other wrappers, exposing one native method, Wait.
/// </summary>
internal class PlaybackTeardown: IDisposable, IPlaybackTeardown
{
    protected nint pointer;
    private int _wasDestroyed = 0;
    private long _callCounter = 1;

    public PlaybackTeardown(nint pointer) {
        this.pointer = pointer;
    }

    ~PlaybackTeardown() {
        
        Destroy();
    }

    protected void FreeRustArcPtr() {
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
            _UniFFILib.uniffi_player_fn_free_playbackteardown(pointer, ref status));
    }

    protected nint CloneRustArcPtr() {
        return _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
            _UniFFILib.uniffi_player_fn_clone_playbackteardown(pointer, ref status));
    }

    public void Destroy() {
        if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0) {
			var count = Interlocked.Decrement(ref _callCounter);
            if (count == 0) {
                FreeRustArcPtr();
            }
        }
    }

    public void Dispose() {
        Destroy();
        GC.SuppressFinalize(this);
    }
	private void IncrementCallCounter() {
		long current;
		do {
		   current = Interlocked.Read(ref _callCounter);
		   if (current == 0) {
			   throw new ObjectDisposedException($"'{GetType().Name}' object has already been destroyed");
		   }
		   if (current == long.MaxValue) {
			   throw new OverflowException($"'{GetType().Name}' call counter would overflow");
		   }
		} while ((Interlocked.CompareExchange(ref _callCounter, current + 1, current)) != current);
	}
	private void DecrementCallCounter() {
		var count = Interlocked.Decrement(ref _callCounter);
		if (count == 0) {
			FreeRustArcPtr();
		}
	}

	internal void CallWithPointer(Action<nint> action) {
		IncrementCallCounter();
		try {
			action(CloneRustArcPtr());
		} finally {
			DecrementCallCounter();
		}
	}

	internal T CallWithPointer<T>(Func<nint, T> func) {
		IncrementCallCounter();
		try {
			return func(CloneRustArcPtr());
		} finally {
			DecrementCallCounter();
		}
	}

	/// <summary>
	/// Holds a call reference for as long as the native wait runs, so Destroy on another thread
	/// cannot free the pointer before the wait returns.
	/// </summary>
	public void Wait() {
		CallWithPointer(thisPtr =>
        
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_method_playbackteardown_wait(
        thisPtr, ref _status)
));
        }
    

}
/// <summary>
/// Lowering goes through CallWithPointer and passes on a cloned pointer; lifting wraps the given
/// pointer in a new PlaybackTeardown.
/// </summary>
internal class FfiConverterTypePlaybackTeardown: FfiConverter<PlaybackTeardown, nint> {
    public static FfiConverterTypePlaybackTeardown INSTANCE = new FfiConverterTypePlaybackTeardown();

    public override nint Lower(PlaybackTeardown value) {
        return value.CallWithPointer(thisPtr => thisPtr);
    }

    public override PlaybackTeardown Lift(nint value) {
        return new PlaybackTeardown(value);
    }

    /// <summary>
    /// Reads the 64-bit value that Write emits and lifts it into a new wrapper that owns that
    /// pointer.
    /// </summary>
    public override PlaybackTeardown Read(BigEndianStream stream) {
        return Lift(new IntPtr(stream.ReadLong()));
    }

    public override int AllocationSize(PlaybackTeardown value) {
        return 8;
    }

    public override void Write(PlaybackTeardown value, BigEndianStream stream) {
        stream.WriteLong(Lower(value).ToInt64());
    }
}
}
