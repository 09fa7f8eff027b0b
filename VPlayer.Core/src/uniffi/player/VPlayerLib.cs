#pragma warning disable 419,472,612,1573

using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace uniffi.player {
/// <summary>
/// Wraps a provider object that lives on the native side. It holds one native reference in pointer
/// and guards it with a call counter so it is not freed while a call still uses it.
/// </summary>
internal class UrlRefreshProviderImpl : UrlRefreshProvider, IDisposable {
    protected IntPtr pointer;
    private int _wasDestroyed;
    /// <summary>
    /// Starts at 1 for the reference this object owns. Destroy drops that one, and each call in
    /// flight adds one, so the native reference is freed only when the last of these ends.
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
        // Only the first Destroy gets past this check, so the owning reference is dropped once
        // even if both the finalizer and Dispose run.
        if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0) {
            // If a call is still in flight, the counter stays above zero here, and that call's
            // DecrementCallCounter frees the reference when it finishes.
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
        do {
            prev = Interlocked.Read(ref _callCounter);
            // Zero means the reference is already gone. Stopping here, rather than adding one,
            // keeps a destroyed object from being brought back.
            if (prev == 0L) {
                throw new ObjectDisposedException($"'{GetType().Name}' object has already been destroyed");
            }
            // Guards the prev + 1 below from wrapping to a negative count.
            if (prev == Int64.MaxValue) {
                throw new OverflowException($"'{GetType().Name}' call counter would overflow");
            }
            // Add one to the call counter while ensuring the counter was not updated
            // by a different thread in the meantime.
        } while (Interlocked.CompareExchange(ref _callCounter, prev + 1L, prev) != prev);
    }

    private void DecrementCallCounter() {
        // Reaches zero only after Destroy has run and this was the last call in flight.
        if (Interlocked.Decrement(ref _callCounter) == 0L) {
            FreeRustArcPtr();
        }
    }

    /// <summary>
    /// Every call gets its own clone of the native reference. The stored pointer itself is never
    /// handed to a native method.
    /// </summary>
    internal void CallWithPointer(Action<IntPtr> action) {
        IncrementCallCounter();
        try {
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
        // The three strings are lowered in parameter order. A null result means the native side
        // returned no media source.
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
/// The two directions differ. Lower registers a managed provider in handleMap and passes its
/// handle, while Lift wraps a native pointer in UrlRefreshProviderImpl.
/// </summary>
class FfiConverterTypeUrlRefreshProvider: FfiConverter<UrlRefreshProvider, IntPtr> {
    public static FfiConverterTypeUrlRefreshProvider INSTANCE = new FfiConverterTypeUrlRefreshProvider();

    public ConcurrentHandleMap<UrlRefreshProvider> handleMap = new ConcurrentHandleMap<UrlRefreshProvider>();

    public override IntPtr Lower(UrlRefreshProvider value) {
        // Each call inserts a new entry, so lowering the same provider twice gives two handles.
        return (IntPtr)this.handleMap.Insert(value);
    }

    public override UrlRefreshProvider Lift(IntPtr value) {
        return new UrlRefreshProviderImpl(value);
    }

    public override UrlRefreshProvider Read(BigEndianStream stream) {
        return Lift(new IntPtr(stream.ReadLong()));
    }

    public override int AllocationSize(UrlRefreshProvider value) {
        // Matches the single 64-bit WriteLong in Write.
        return 8;
    }

    public override void Write(UrlRefreshProvider value, BigEndianStream stream) {
        stream.WriteLong(Lower(value).ToInt64());
    }

}
/// <summary>
/// Record equality compares bandsDb by reference, so two settings with equal band values in
/// different arrays are not equal.
/// </summary>
internal record AudioEqualizerSettings {
    public bool enabled { get; init; }
    public float[] bandsDb { get; init; }
    public bool dialogueBoost { get; init; }

    public AudioEqualizerSettings(bool enabled, float[] bandsDb, bool dialogueBoost) {
        this.enabled = enabled;
        this.bandsDb = bandsDb;
        this.dialogueBoost = dialogueBoost;
    }

    public void Deconstruct(out bool enabled, out float[] bandsDb, out bool dialogueBoost) {
        enabled = this.enabled;
        bandsDb = this.bandsDb;
        dialogueBoost = this.dialogueBoost;
    }
}
class FfiConverterTypeAudioEqualizerSettings: FfiConverterRustBuffer<AudioEqualizerSettings> {
    public static FfiConverterTypeAudioEqualizerSettings INSTANCE = new FfiConverterTypeAudioEqualizerSettings();

    public override AudioEqualizerSettings Read(BigEndianStream stream) {
        // C# evaluates arguments left to right, so these reads follow the same field order as
        // Write. Reordering any field in one method means reordering it in Read, Write and
        // AllocationSize.
        return new AudioEqualizerSettings(
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterSequenceFloat.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(AudioEqualizerSettings value) {
        // Must equal the bytes Write emits, because it sizes the buffer before writing.
        return FfiConverterBoolean.INSTANCE.AllocationSize(value.enabled) +
            FfiConverterSequenceFloat.INSTANCE.AllocationSize(value.bandsDb) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.dialogueBoost);
    }

    public override void Write(AudioEqualizerSettings value, BigEndianStream stream) {
        FfiConverterBoolean.INSTANCE.Write(value.enabled, stream);
        FfiConverterSequenceFloat.INSTANCE.Write(value.bandsDb, stream);
        FfiConverterBoolean.INSTANCE.Write(value.dialogueBoost, stream);
    }
}
internal record AudioParams {
    public float volume { get; init; }
    public bool muted { get; init; }
    public long delayMs { get; init; }
    public bool drcEnabled { get; init; }

    public AudioParams(float volume, bool muted, long delayMs, bool drcEnabled) {
        this.volume = volume;
        this.muted = muted;
        this.delayMs = delayMs;
        this.drcEnabled = drcEnabled;
    }

    public void Deconstruct(out float volume, out bool muted, out long delayMs, out bool drcEnabled) {
        volume = this.volume;
        muted = this.muted;
        delayMs = this.delayMs;
        drcEnabled = this.drcEnabled;
    }
}
class FfiConverterTypeAudioParams: FfiConverterRustBuffer<AudioParams> {
    public static FfiConverterTypeAudioParams INSTANCE = new FfiConverterTypeAudioParams();

    public override AudioParams Read(BigEndianStream stream) {
        // The read order must match Write exactly, because the fields carry no tags. A float and
        // an Int64 read out of order would misread every later field.
        return new AudioParams(
            FfiConverterFloat.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(AudioParams value) {
        return FfiConverterFloat.INSTANCE.AllocationSize(value.volume) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.muted) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.delayMs) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.drcEnabled);
    }

    public override void Write(AudioParams value, BigEndianStream stream) {
        FfiConverterFloat.INSTANCE.Write(value.volume, stream);
        FfiConverterBoolean.INSTANCE.Write(value.muted, stream);
        FfiConverterInt64.INSTANCE.Write(value.delayMs, stream);
        FfiConverterBoolean.INSTANCE.Write(value.drcEnabled, stream);
    }
}
internal record CacheConfig {
    public string? directory { get; init; }
    public ulong maxDiskBytes { get; init; }
    public ulong maxMemoryBytes { get; init; }
    public uint blockSizeBytes { get; init; }
    public uint prefetchBlocks { get; init; }

    public CacheConfig(string? directory, ulong maxDiskBytes, ulong maxMemoryBytes, uint blockSizeBytes, uint prefetchBlocks) {
        this.directory = directory;
        this.maxDiskBytes = maxDiskBytes;
        this.maxMemoryBytes = maxMemoryBytes;
        this.blockSizeBytes = blockSizeBytes;
        this.prefetchBlocks = prefetchBlocks;
    }

    public void Deconstruct(out string? directory, out ulong maxDiskBytes, out ulong maxMemoryBytes, out uint blockSizeBytes, out uint prefetchBlocks) {
        directory = this.directory;
        maxDiskBytes = this.maxDiskBytes;
        maxMemoryBytes = this.maxMemoryBytes;
        blockSizeBytes = this.blockSizeBytes;
        prefetchBlocks = this.prefetchBlocks;
    }
}
class FfiConverterTypeCacheConfig: FfiConverterRustBuffer<CacheConfig> {
    public static FfiConverterTypeCacheConfig INSTANCE = new FfiConverterTypeCacheConfig();

    /// <summary>
    /// Field order is directory, then both byte limits, then the two 32-bit values. It must stay
    /// the same as in Write and AllocationSize.
    /// </summary>
    public override CacheConfig Read(BigEndianStream stream) {
        return new CacheConfig(
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(CacheConfig value) {
        return FfiConverterOptionalString.INSTANCE.AllocationSize(value.directory) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.maxDiskBytes) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.maxMemoryBytes) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.blockSizeBytes) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.prefetchBlocks);
    }

    public override void Write(CacheConfig value, BigEndianStream stream) {
        // A null directory is written as an absent optional, not as an empty string.
        FfiConverterOptionalString.INSTANCE.Write(value.directory, stream);
        FfiConverterUInt64.INSTANCE.Write(value.maxDiskBytes, stream);
        FfiConverterUInt64.INSTANCE.Write(value.maxMemoryBytes, stream);
        FfiConverterUInt32.INSTANCE.Write(value.blockSizeBytes, stream);
        FfiConverterUInt32.INSTANCE.Write(value.prefetchBlocks, stream);
    }
}
internal record ChapterInfo {
    public long id { get; init; }
    public string title { get; init; }
    public long startMs { get; init; }
    public long endMs { get; init; }

    public ChapterInfo(long id, string title, long startMs, long endMs) {
        this.id = id;
        this.title = title;
        this.startMs = startMs;
        this.endMs = endMs;
    }

    public void Deconstruct(out long id, out string title, out long startMs, out long endMs) {
        id = this.id;
        title = this.title;
        startMs = this.startMs;
        endMs = this.endMs;
    }
}
class FfiConverterTypeChapterInfo: FfiConverterRustBuffer<ChapterInfo> {
    public static FfiConverterTypeChapterInfo INSTANCE = new FfiConverterTypeChapterInfo();

    public override ChapterInfo Read(BigEndianStream stream) {
        // title is the only variable-length field. Its size is added in AllocationSize so the
        // buffer fits the string plus the three fixed 64-bit fields.
        return new ChapterInfo(
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(ChapterInfo value) {
        return FfiConverterInt64.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.title) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.startMs) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.endMs);
    }

    public override void Write(ChapterInfo value, BigEndianStream stream) {
        FfiConverterInt64.INSTANCE.Write(value.id, stream);
        FfiConverterString.INSTANCE.Write(value.title, stream);
        FfiConverterInt64.INSTANCE.Write(value.startMs, stream);
        FfiConverterInt64.INSTANCE.Write(value.endMs, stream);
    }
}
}
