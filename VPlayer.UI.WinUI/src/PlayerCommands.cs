/*
 * Declares one enum of player actions and another of the player's two skins.
 */
namespace VPlayer.UI.WinUI
{
    /// <summary>
    /// Values count up from zero in declaration order, so inserting a member renumbers every later
    /// one.
    /// </summary>
    public enum PlayerCommand
    {
        TogglePlayback,
        SeekBack,
        SeekForward,
        Quieter,
        Louder,
        ToggleFullScreen,
        ExitFullScreen,
        ToggleMute,
        Screenshot,
        CycleAudio,
        Statistics,
        Slower,
        Faster,
        PreviousFrame,
        NextFrame,
        PreviousEpisode,
        NextEpisode,
        OpenFile,
        OpenSubtitle,
        ToggleMiniPlayer,
        ToggleAlwaysOnTop,
        SkipSegment,
        ToggleCompareSplit
    }

    /// <summary>
    /// Cinema, being zero, is the default value of an unset VPlayerSkin.
    /// </summary>
    public enum VPlayerSkin
    {
        Cinema,
        Minimal
    }
}
