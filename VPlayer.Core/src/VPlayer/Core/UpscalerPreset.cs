/*
 * Lists the upscaler choices: off, or cinema or anime at balanced or ultra.
 */
namespace VPlayer.Core;

public enum UpscalerPreset
{
    /// <summary>
    /// Value zero, so an unset UpscalerPreset defaults to Off.
    /// </summary>
    Off,
    CinemaBalanced,
    CinemaUltra,
    AnimeBalanced,
    AnimeUltra,
}
