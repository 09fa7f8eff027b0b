using uniffi.player;

namespace VPlayer.Core;

/// <summary>Display capabilities and settings relevant to HDR decisions.</summary>
/// <param name="EdrHeadroom">Current EDR headroom ratio.</param>
/// <param name="MaxEdrHeadroom">Maximum EDR headroom supported.</param>
/// <param name="RefreshRateHz">Display refresh rate in Hz.</param>
/// <param name="IccProfile">ICC profile bytes.</param>
/// <param name="SupportsDisplayP3">Whether display supports Display P3.</param>
public sealed record DisplayEnvironment(
    double EdrHeadroom,
    double MaxEdrHeadroom,
    double RefreshRateHz,
    byte[]? IccProfile = null,
    bool? SupportsDisplayP3 = null);

/// <summary>Subtitle cue with timestamps and text.</summary>
/// <param name="Id">Unique cue identifier.</param>
/// <param name="StartMs">Start time in milliseconds.</param>
/// <param name="EndMs">End time in milliseconds.</param>
/// <param name="Text">Original subtitle text.</param>
/// <param name="TranslatedText">Optional translated text.</param>
/// <param name="IsFinal">Whether this cue is final.</param>
public sealed record SubtitleCue(
    ulong Id,
    long StartMs,
    long EndMs,
    string Text,
    string? TranslatedText = null,
    bool IsFinal = true);

/// <summary>Represents a subtitle track from the media container.</summary>
/// <param name="Id">Track index within the container.</param>
/// <param name="Name">Display name; empty for text-stream tracks.</param>
public sealed record SubtitleTrack(long Id, string Name);

/// <summary>Rendered PNG bitmap used by Screen text.</summary>
/// <param name="Width">Bitmap width in pixels.</param>
/// <param name="Height">Bitmap height in pixels.</param>
/// <param name="PngBytes">PNG-encoded image bytes.</param>
public sealed record EncodedImage(uint Width, uint Height, byte[] PngBytes);

/// <summary>Decoded audio cropped to an inclusive millisecond window.</summary>
/// <param name="StartMs">Start time in milliseconds.</param>
/// <param name="EndMs">End time in milliseconds.</param>
/// <param name="SampleRate">Sample rate in Hz.</param>
/// <param name="Channels">Number of audio channels.</param>
/// <param name="Samples">Interleaved float32 PCM samples.</param>
public sealed record AudioWindow(long StartMs, long EndMs, uint SampleRate, ushort Channels, float[] Samples);

/// <summary>Caller-owned movie asset whose bytes are hashed off the caller thread.</summary>
public sealed class OnlineSubtitleMedia : IDisposable
{
    private readonly uniffi.player.OnlineSubtitleMedia media;

    internal OnlineSubtitleMedia(uniffi.player.OnlineSubtitleMedia media)
    {
        this.media = media;
    }

    /// <summary>Calculate the complete-file movie hash off the caller thread.</summary>
    /// <param name="token">Cancellation token checked before work starts.</param>
    /// <returns>The calculated movie hash.</returns>
    public Task<string> MovieHashAsync(CancellationToken token = default)
        => WorkAsync(media.MovieHash, token);

    /// <summary>Attach subtitle bytes without copying them into Rust.</summary>
    /// <param name="secondary">Override the candidate's configured tier for this attachment.</param>
    public Task<long> AttachAsync(
        string name,
        string format,
        string language,
        byte[] data,
        bool secondary = false,
        CancellationToken token = default)
    {
        return WorkAsync(() => media.Attach(name, format, language, data, secondary), token);
    }

    /// <summary>
    /// MovieHashAsync and AttachAsync both run through this, so they share the same cancellation
    /// and error mapping.
    /// </summary>
    private Task<T> WorkAsync<T>(Func<T> work, CancellationToken token)
    {
        // Task.Run also gets the token, so a token that is already cancelled stops the work from
        // starting, and Cancel is never registered.
        return Task.Run(() =>
        {
            // Registering the native Cancel lets a cancellation that arrives mid-call reach the
            // running work. Disposing the registration when the lambda exits stops a later
            // cancellation from calling Cancel on finished work.
            using var registration = token.Register(media.Cancel);
            try
            {
                T result = work();
                // A result that completes after the token was cancelled is dropped, and the caller
                // sees OperationCanceledException instead.
                token.ThrowIfCancellationRequested();
                return result;
            }
            catch (PlayerException ex)
            {
                // Once the token is cancelled, any PlayerException is reported as cancellation
                // rather than as a playback failure. Exceptions of other types pass through
                // unchanged.
                token.ThrowIfCancellationRequested();
                // Only the native exception's type name is carried over. Its message and the
                // original exception are not kept.
                throw new PlaybackException(ex.GetType().Name);
            }
        }, token);
    }

    /// <inheritdoc />
    public void Dispose() => media.Dispose();
}

/// <summary>
/// Preferred audio or subtitle stream. <c>Language</c> is an ISO 639-1 code
/// (<c>"nl"</c>), ISO 639-2 tag (<c>"dut"</c>), or empty. <c>Title</c> is
/// matched case-insensitively against the stream's display title; empty
/// matches any. <c>Codec</c> is case-insensitive and empty matches any.
/// <c>StreamIndex</c> is the tiebreaker when several streams match.
/// </summary>
public sealed record TrackPreference(
    string Language,
    string Title,
    string? Codec = null,
    long? StreamIndex = null)
{
    internal uniffi.player.TrackPreference ToNative()
        => new(Language, Title, Codec, StreamIndex);

    /// <summary>
    /// A null native preference maps to null, so "no preference" stays distinct from a preference
    /// with empty fields.
    /// </summary>
    internal static TrackPreference? FromNative(uniffi.player.TrackPreference? track)
        => track is null ? null : new TrackPreference(track.language, track.title, track.codec, track.streamIndex);
}
