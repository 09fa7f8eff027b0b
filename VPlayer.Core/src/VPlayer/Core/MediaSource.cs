/*
 * Describes media to open as a URI with optional headers and an optional cache key.
 */
namespace VPlayer.Core;

public sealed record MediaSource(
    string Uri,
    IReadOnlyDictionary<string, string>? Headers = null,
    string? CacheKey = null)
{
    /// <summary>
    /// Null headers become an empty dictionary; otherwise the entries are copied into a new one for
    /// the native record.
    /// </summary>
    internal uniffi.player.MediaSource ToNative() => new(Uri, Headers is null ? new Dictionary<string, string>() : Headers.ToDictionary(item => item.Key, item => item.Value), CacheKey);
}
