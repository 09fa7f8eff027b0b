/*
 * Shows playback statistics as a monospaced text block on a padded, rounded background that
 * ignores pointer input. ApplyTheme colors it from skin tokens, and Update rewrites the whole text
 * from a stats snapshot, using the supplied lookup for the localized labels.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using VPlayer.Core;

namespace VPlayer.UI.WinUI;

public sealed class PlaybackStatisticsOverlay : Grid
{
    private readonly TextBlock label = new()
    {
        FontFamily = new FontFamily("Consolas"),
        FontSize = 13
    };

    private readonly Border surface = new()
    {
        Padding = new Thickness(12),
        CornerRadius = new CornerRadius(10)
    };

    public PlaybackStatisticsOverlay()
    {
        surface.Child = label;
        Children.Add(surface);
        // Pointer input passes through to whatever lies beneath the overlay.
        IsHitTestVisible = false;
    }

    public void ApplyTheme(SkinTokens tokens)
    {
        // New brushes are created on every call, so repeated theme changes simply replace the old
        // ones.
        surface.Background = new SolidColorBrush(tokens.Surface);
        label.Foreground = new SolidColorBrush(tokens.Text);
    }

    public void Update(PlaybackStats value, Func<string, string> text)
    {
        // Missing optional strings show as "—"; Dolby Vision text takes priority over the transfer
        // function, and fps prints with one decimal, e.g. 23.976 becomes "24.0".
        label.Text = $"{value.DecodeMode} · {value.VideoCodec ?? "—"} / {value.AudioCodec ?? "—"}\n" +
            $"{value.Width} × {value.Height} · {value.Fps:F1} fps · {value.BitDepth} bit\n" +
            $"{text("Frames")} {value.RenderedFrames} · {text("Dropped")} {value.DroppedFrames} · A/V {value.AvSyncMs:F1} ms\n" +
            $"{value.ColorMatrix ?? "—"} · {value.ColorPrimaries ?? "—"} · {value.ColorRange ?? "—"}\n" +
            $"{value.ColorOutput ?? "—"} · {(value.DolbyVision ?? value.TransferFunction ?? "—")}\n" +
            EnhancementStatusText.Format(value.Enhancement, text);
    }
}
