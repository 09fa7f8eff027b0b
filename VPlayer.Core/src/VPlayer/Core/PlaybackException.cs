namespace VPlayer.Core;

/// <summary>Playback failure that carries only the native error kind, such as "Source" or "Format".</summary>
public sealed class PlaybackException(string category) : Exception(category);

/// <summary>
/// Asked for a new source when a stream URL has expired. Returning null, or throwing, lets the
/// load fail.
/// </summary>
public interface IUrlRefreshProvider
{
    MediaSource? RefreshUrl(string cacheKey, string expiredUri, string reason);
}
