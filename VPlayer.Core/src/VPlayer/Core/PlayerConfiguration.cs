/*
 * Player cache settings, where the byte limit defaults to 512 MiB (536870912 bytes).
 */
namespace VPlayer.Core;

public sealed record PlayerConfiguration(
    string? CacheDirectory = null,
    ulong CacheBytes = 536870912UL);
