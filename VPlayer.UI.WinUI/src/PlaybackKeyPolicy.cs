/*
 * Allows playback keys only while active, not editing, and no popup open.
 */
namespace VPlayer.UI.WinUI;

internal static class PlaybackKeyPolicy
{
    internal static bool Allows(bool active, bool editing, bool popupOpen) =>
        active && !editing && !popupOpen;
}
