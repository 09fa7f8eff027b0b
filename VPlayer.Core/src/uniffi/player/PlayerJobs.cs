/*
 * Wraps native job objects and a native data source as C# classes that share one lifetime scheme.
 * NativeObject holds the handle and a counter, and each public method runs through
 * CallWithPointer, which takes a counted slot, asks the library for a clone of the handle, passes
 * that clone to the exported method, and releases the slot afterwards. Arguments are lowered by
 * converters before the native call, so a Player argument is cloned under its own counter, and
 * results are lifted back into C# values. Calls that declare errors route code 1 through the
 * player-error converter; the rest treat any error as internal.
 */
#nullable enable

using System;
using System.Threading;

namespace uniffi.player;

/// <summary>
/// Holds one native reference and guards it with a call counter, as Player does: the counter starts
/// at 1 for this wrapper's own reference, each call in flight adds one, and whichever side brings it
/// to 0 frees the reference.
/// </summary>
internal abstract class NativeObject : IDisposable
{
    /// <summary>
    /// The handle the library gave; FreePointer and ClonePointer read it, while method calls
    /// receive clones instead.
    /// </summary>
    protected IntPtr pointer;
    /// <summary>
    /// Stays 0 until the first Destroy flips it to 1, so only one Destroy ever drops the wrapper's
    /// own count.
    /// </summary>
    private int _wasDestroyed = 0;
    /// <summary>
    /// Example: two calls in flight raise it to 3, Destroy lowers it to 2, and the second call to
    /// finish brings it to 0 and frees the handle.
    /// </summary>
    private long _callCounter = 1;

    /// <summary>
    /// Takes over the handle as is; no clone is made here, so the caller hands over its reference.
    /// </summary>
    protected NativeObject(IntPtr pointer)
    {
        this.pointer = pointer;
    }

    /// <summary>
    /// Runs only if Dispose was never called, since Dispose suppresses finalization; the flag in
    /// Destroy keeps it from releasing twice.
    /// </summary>
    ~NativeObject()
    {
        Destroy();
    }

    protected abstract void FreePointer(ref UniffiRustCallStatus status);
    protected abstract IntPtr ClonePointer(ref UniffiRustCallStatus status);

    /// <summary>
    /// The &amp;&amp; short-circuits: a repeated Destroy fails the exchange and never decrements.
    /// When calls are still in flight, the decrement leaves a positive count and the last call to
    /// finish frees the handle instead.
    /// </summary>
    public void Destroy()
    {
        if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0 && Interlocked.Decrement(ref _callCounter) == 0)
        {
            _UniffiHelpers.RustCall(FreePointer);
        }
    }

    /// <summary>
    /// Destroys first and then suppresses the finalizer, which would otherwise find the flag
    /// already set and do nothing.
    /// </summary>
    public void Dispose()
    {
        Destroy();
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The loop raises the counter only from a value it has just seen, retrying if another thread
    /// changed it in between; once it reads 0 the handle is already freed, so it throws rather than
    /// reviving it.
    /// </summary>
    internal T CallWithPointer<T>(Func<IntPtr, T> func)
    {
        long current;
        do
        {
            current = Interlocked.Read(ref _callCounter);
            if (current == 0)
            {
                throw new ObjectDisposedException($"'{GetType().Name}' object has already been destroyed");
            }
        } while (Interlocked.CompareExchange(ref _callCounter, current + 1, current) != current);
        // The func gets a fresh clone from ClonePointer, not the stored handle. The finally
        // releases the slot even when the clone or func throws; if Destroy ran meanwhile, this
        // decrement reaches 0 and frees the handle here.
        try
        {
            return func(_UniffiHelpers.RustCall(ClonePointer));
        }
        finally
        {
            if (Interlocked.Decrement(ref _callCounter) == 0)
            {
                _UniffiHelpers.RustCall(FreePointer);
            }
        }
    }

    /// <summary>
    /// Adapts an action to the generic overload by returning a dummy 0, so both share one counting
    /// path.
    /// </summary>
    internal void CallWithPointer(Action<IntPtr> action)
    {
        CallWithPointer(thisPtr =>
        {
            action(thisPtr);
            return 0;
        });
    }
}

/// <summary>
/// Lower clones the handle, Lift adopts it, and a stream holds it as an 8-byte long.
/// </summary>
internal class FfiConverterTypePlayer : FfiConverter<Player, IntPtr>
{
    /// <summary>
    /// Shared instance with no state, used by every method that passes a Player.
    /// </summary>
    public static FfiConverterTypePlayer INSTANCE = new FfiConverterTypePlayer();

    /// <summary>
    /// The returned value is the clone that CallWithPointer obtained; the player's counter is back
    /// to its old value once Lower returns.
    /// </summary>
    public override IntPtr Lower(Player value) => value.CallWithPointer(thisPtr => thisPtr);
    /// <summary>
    /// The new Player takes the handle as its own reference, so the caller must not free it
    /// afterwards.
    /// </summary>
    public override Player Lift(IntPtr value) => new Player(value);
    /// <summary>
    /// Reads the 8-byte big-endian handle that Write stores and adopts it through Lift.
    /// </summary>
    public override Player Read(BigEndianStream stream) => Lift(new IntPtr(stream.ReadLong()));
    /// <summary>
    /// Fixed at 8 because Write always emits exactly one long.
    /// </summary>
    public override int AllocationSize(Player value) => 8;
    /// <summary>
    /// Lowers first, so the written handle is a new clone, not the player's own reference.
    /// </summary>
    public override void Write(Player value, BigEndianStream stream) => stream.WriteLong(Lower(value).ToInt64());
}

/// <summary>
/// One job object serves one thumbnail at a time; Cancel from another thread ends it early, and the
/// running Extract then fails with a PlayerException.
/// </summary>
internal class ThumbnailExtraction() : NativeObject(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_constructor_thumbnailextraction_new(ref _status))), IThumbnailExtraction
{
    /// <summary>
    /// NativeObject calls this once the counter reaches 0, whether from Destroy or from the last
    /// call in flight.
    /// </summary>
    protected override void FreePointer(ref UniffiRustCallStatus status) => _UniFFILib.uniffi_player_fn_free_thumbnailextraction(pointer, ref status);
    /// <summary>
    /// Called once per method call, so every native call receives its own clone.
    /// </summary>
    protected override IntPtr ClonePointer(ref UniffiRustCallStatus status) => _UniFFILib.uniffi_player_fn_clone_thumbnailextraction(pointer, ref status);

    /// <summary>
    /// Goes through the counter like any call, so Cancel can run on another thread while Extract
    /// holds its own slot.
    /// </summary>
    public void Cancel() => CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_player_fn_method_thumbnailextraction_cancel(thisPtr, ref _status)));

    /// <summary>
    /// The Player is lowered inside the lambda, so its clone is taken while this job's slot is
    /// held. Code 1 is lifted by the player-error converter, and on success the returned buffer
    /// becomes an EncodedImage.
    /// </summary>
    public EncodedImage Extract(Player player, long positionMs, uint maxWidth) => CallWithPointer(thisPtr =>
        FfiConverterTypeEncodedImage.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypePlayerError.INSTANCE, (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_player_fn_method_thumbnailextraction_extract(thisPtr, FfiConverterTypePlayer.INSTANCE.Lower(player), positionMs, maxWidth, ref _status))));
}

/// <summary>
/// Capture takes the cover of the player's open media; Extract opens a file of its own. A null cache
/// directory goes as an absent optional string.
/// </summary>
internal class CoverExtraction() : NativeObject(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_constructor_coverextraction_new(ref _status))), ICoverExtraction
{
    protected override void FreePointer(ref UniffiRustCallStatus status) => _UniFFILib.uniffi_player_fn_free_coverextraction(pointer, ref status);
    protected override IntPtr ClonePointer(ref UniffiRustCallStatus status) => _UniFFILib.uniffi_player_fn_clone_coverextraction(pointer, ref status);

    public void Cancel() => CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_player_fn_method_coverextraction_cancel(thisPtr, ref _status)));

    /// <summary>
    /// Takes no path: the player argument supplies the media, and only maxWidth limits the result.
    /// </summary>
    public EncodedImage Capture(Player player, uint maxWidth) => CallWithPointer(thisPtr =>
        FfiConverterTypeEncodedImage.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypePlayerError.INSTANCE, (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_player_fn_method_coverextraction_capture(thisPtr, FfiConverterTypePlayer.INSTANCE.Lower(player), maxWidth, ref _status))));

    /// <summary>
    /// path is lowered into a top-level UTF-8 buffer before the native call, alongside the optional
    /// cache directory.
    /// </summary>
    public EncodedImage Extract(string path, uint maxWidth, string? cacheDirectory) => CallWithPointer(thisPtr =>
        FfiConverterTypeEncodedImage.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypePlayerError.INSTANCE, (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_player_fn_method_coverextraction_extract(thisPtr, FfiConverterString.INSTANCE.Lower(path), maxWidth, FfiConverterOptionalString.INSTANCE.Lower(cacheDirectory), ref _status))));
}

/// <summary>
/// Reads the cues of one text track between the optional bounds.
/// </summary>
internal class TextSubtitleExtraction() : NativeObject(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_constructor_textsubtitleextraction_new(ref _status))), ITextSubtitleExtraction
{
    protected override void FreePointer(ref UniffiRustCallStatus status) => _UniFFILib.uniffi_player_fn_free_textsubtitleextraction(pointer, ref status);
    protected override IntPtr ClonePointer(ref UniffiRustCallStatus status) => _UniFFILib.uniffi_player_fn_clone_textsubtitleextraction(pointer, ref status);

    public void Cancel() => CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_player_fn_method_textsubtitleextraction_cancel(thisPtr, ref _status)));

    /// <summary>
    /// Each bound is independent: a null startMs or endMs goes as an absent optional on its own.
    /// The returned buffer holds a sequence that is lifted into a SubtitleCue array.
    /// </summary>
    public SubtitleCue[] Read(Player player, long trackId, long? startMs, long? endMs) => CallWithPointer(thisPtr =>
        FfiConverterSequenceTypeSubtitleCue.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypePlayerError.INSTANCE, (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_player_fn_method_textsubtitleextraction_read(thisPtr, FfiConverterTypePlayer.INSTANCE.Lower(player), trackId,
                FfiConverterOptionalInt64.INSTANCE.Lower(startMs), FfiConverterOptionalInt64.INSTANCE.Lower(endMs), ref _status))));
}

/// <summary>
/// Decodes a window of the player's open media to interleaved float samples.
/// </summary>
internal class AudioExtraction() : NativeObject(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_player_fn_constructor_audioextraction_new(ref _status))), IAudioExtraction
{
    protected override void FreePointer(ref UniffiRustCallStatus status) => _UniFFILib.uniffi_player_fn_free_audioextraction(pointer, ref status);
    protected override IntPtr ClonePointer(ref UniffiRustCallStatus status) => _UniFFILib.uniffi_player_fn_clone_audioextraction(pointer, ref status);

    public void Cancel() => CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_player_fn_method_audioextraction_cancel(thisPtr, ref _status)));

    /// <summary>
    /// startMs and durationMs pass as raw 64-bit values with no check on this side, so any value
    /// reaches the library unchanged.
    /// </summary>
    public ExtractedAudioChunk Extract(Player player, long startMs, long durationMs) => CallWithPointer(thisPtr =>
        FfiConverterTypeExtractedAudioChunk.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypePlayerError.INSTANCE, (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_player_fn_method_audioextraction_extract(thisPtr, FfiConverterTypePlayer.INSTANCE.Lower(player), startMs, durationMs, ref _status))));
}

/// <summary>
/// A data source that lives on the native side, reached through its exported methods.
/// </summary>
internal class CustomDataSourceImpl(IntPtr pointer) : NativeObject(pointer), CustomDataSource
{
    /// <summary>
    /// Frees the handle that was passed to the constructor, which was adopted without cloning.
    /// </summary>
    protected override void FreePointer(ref UniffiRustCallStatus status) => _UniFFILib.uniffi_player_fn_free_customdatasource(pointer, ref status);
    protected override IntPtr ClonePointer(ref UniffiRustCallStatus status) => _UniFFILib.uniffi_player_fn_clone_customdatasource(pointer, ref status);

    /// <summary>
    /// offset and maxLen pass unchanged; the length of the returned array comes from the prefix in
    /// the result buffer, not from maxLen.
    /// </summary>
    public byte[] ReadAt(ulong offset, uint maxLen) => CallWithPointer(thisPtr =>
        FfiConverterByteArray.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypePlayerError.INSTANCE, (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_player_fn_method_customdatasource_read_at(thisPtr, offset, maxLen, ref _status))));

    /// <summary>
    /// Declares no error, so any code 1 surfaces as InternalException; null means the library
    /// returned an absent optional.
    /// </summary>
    public ulong? Size() => CallWithPointer(thisPtr => FfiConverterOptionalUInt64.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_player_fn_method_customdatasource_size(thisPtr, ref _status))));

    /// <summary>
    /// Also undeclared-error; any nonzero byte from the library lifts to true.
    /// </summary>
    public bool IsSeekable() => CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_player_fn_method_customdatasource_is_seekable(thisPtr, ref _status))));

    public void Cancel() => CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_player_fn_method_customdatasource_cancel(thisPtr, ref _status)));
}
