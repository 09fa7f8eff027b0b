using Windows.UI;

namespace VPlayer.UI.WinUI;

// Skin-specific floating controls: MINIMAL uses compact rounded pills with a margin, other skins use spacious square ones.
public sealed record SkinTokens(double CornerRadius, double Padding, double Margin, Color Surface, Color Text)
{
    // Hardcoded colors won't adapt when switching light/dark themes, so keep both explicitly.
    public static SkinTokens For(VPlayerSkin skin, Microsoft.UI.Xaml.ElementTheme theme) => skin switch
    {
        VPlayerSkin.Minimal => theme == Microsoft.UI.Xaml.ElementTheme.Light
            ? new(CornerRadius: 20, Padding: 8, Margin: 20,
                  Surface: Color.FromArgb(220, 245, 245, 249), Text: Color.FromArgb(255, 23, 23, 27))
            : new(CornerRadius: 20, Padding: 8, Margin: 20,
                  Surface: Color.FromArgb(220, 27, 27, 33), Text: Color.FromArgb(255, 250, 250, 250)),
        _ => theme == Microsoft.UI.Xaml.ElementTheme.Light
            ? new(CornerRadius: 0, Padding: 14, Margin: 0,
                  Surface: Color.FromArgb(232, 245, 245, 249), Text: Color.FromArgb(255, 23, 23, 27))
            : new(CornerRadius: 0, Padding: 14, Margin: 0,
                  Surface: Color.FromArgb(236, 18, 18, 23), Text: Color.FromArgb(255, 250, 250, 250)),
    };
}
