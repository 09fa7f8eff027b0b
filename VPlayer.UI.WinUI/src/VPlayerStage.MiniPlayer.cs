/*
 * In mini-player mode the stage hides the HUD and statistics and shows a small play/restore/close
 * bar and a resize glyph in the bottom-right corner. It also turns left-button presses on the
 * video into move or resize gestures, which it reports to the host through Actions. SetMiniPlayer
 * switches the mode and builds the mini controls only on the first switch into it.
 * BeginMiniGesture captures the pointer and stores its id in miniPointer; UpdateMiniGesture and
 * EndMiniGesture act only for that id, and the end clears it. A press within 38 px of the
 * bottom-right corner starts a resize, and view.HoldResize stays true until that gesture ends.
 */
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using VPlayer.Core;
using Controls = Microsoft.UI.Xaml.Controls;
using Orientation = Microsoft.UI.Xaml.Controls.Orientation;

namespace VPlayer.UI.WinUI;

public sealed partial class VPlayerStage
{
    /// <summary>
    /// These stay null until BuildMiniControls runs, so UpdateMiniLanguage and ApplyMiniSkin check
    /// for null before touching them.
    /// </summary>
    private Border? miniChrome, miniGrip;
    private Button? miniPlay, miniRestore, miniClose;
    private bool miniPlayer;
    /// <summary>
    /// Id of the pointer driving the current mini gesture, or null when no gesture is in progress.
    /// </summary>
    private uint? miniPointer;

    internal nint BoundSwapChain => view.Chain;
    internal Button MiniRestoreButton => miniRestore!;
    internal Border MiniResizeHandle => miniGrip!;
    /// <summary>
    /// Running counts: presses seen in mini mode, presses that started a gesture, and move events
    /// from the captured pointer.
    /// </summary>
    internal (int Pressed, int Accepted, int Updated) MiniInputDiagnostics { get; private set; }
    public void CoalesceWindowResize() => view.CoalesceWindowResize();

    public void SetMiniPlayer(bool enabled)
    {
        // Setting the current mode again does nothing, so none of the visibility changes below
        // run.
        if (miniPlayer == enabled) return;
        miniPlayer = enabled;
        // After miniPointer is cleared, EndMiniGesture ignores that pointer's later release. The
        // host gesture, the resize hold and the capture are therefore closed here instead.
        if (!enabled && miniPointer is not null)
        {
            miniPointer = null;
            Actions.EndMiniGesture?.Invoke();
            view.HoldResize(false);
            videoInput.ReleasePointerCaptures();
        }
        // The controls are built once, on the first enable, and are then reused by hiding and
        // showing them.
        if (enabled && miniChrome is null) BuildMiniControls();
        hud.Visibility = enabled ? Visibility.Collapsed : Visibility.Visible;
        stats.Visibility = Visibility.Collapsed;
        if (miniChrome is not null) miniChrome.Visibility = enabled ? Visibility.Visible : Visibility.Collapsed;
        if (miniGrip is not null) miniGrip.Visibility = enabled ? Visibility.Visible : Visibility.Collapsed;
        // The skip button stays hidden in mini mode; otherwise it shows only when SetSegment left
        // a key.
        segmentButton.Visibility = enabled || segmentKey is null ? Visibility.Collapsed : Visibility.Visible;
        // With no flyout, right-clicks in mini mode open nothing; ShowVideoContextMenu also
        // returns early in this mode.
        videoInput.ContextFlyout = enabled ? null : contextMenu;
        view.CoalesceWindowResize();
        UpdateMiniLanguage();
        ApplyMiniSkin(SkinTokens.For(Skin, ActualTheme));
        // Reveal restores the HUD opacity and restarts the idle timer if playback is running.
        Reveal();
    }

    /// <summary>
    /// The mini controls are added after every other child, so they draw above the HUD and the
    /// video.
    /// </summary>
    private void BuildMiniControls()
    {
        StackPanel icons = new()
        { Orientation = Orientation.Horizontal, Spacing = 4 };
        // Control also adds each of these buttons to localizedButtons, so ApplySkin and
        // RefreshLanguage treat them like the HUD buttons.
        miniPlay = Control(icons, "Play", "\uE768", () => Execute(PlayerCommand.TogglePlayback));
        miniRestore = Control(icons, "RestoreWindow", "\uE923", () => Execute(PlayerCommand.ToggleMiniPlayer));
        // Close calls the host action directly rather than going through Execute, so it does not
        // reveal the HUD.
        miniClose = Control(icons, "Close", "\uE8BB", () => Actions.CloseMiniPlayer?.Invoke());
        miniChrome = new()
        {
            Child = icons,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Bottom, CornerRadius = new(20), Padding = new(5, 1, 5, 1),
            Margin = new(0, 0, 0, 8)
        };
        miniGrip = new()
        {
            Child = Icon("\uE740"), Width = 30, Height = 30,
            Background = new SolidColorBrush(Colors.Transparent), HorizontalAlignment = HorizontalAlignment.Right,
            VerticalAlignment = VerticalAlignment.Bottom
        };
        // The grip only draws the glyph; presses fall through to videoInput, where the 38 px
        // corner test in BeginMiniGesture covers this 30 px box.
        miniGrip.IsHitTestVisible = false;
        Children.Add(miniChrome);
        Children.Add(miniGrip);
    }

    private void UpdateMiniLanguage()
    {
        if (miniPlay is not null)
        {
            ((FontIcon)miniPlay.Content).Glyph = IsPlaying ? "\uE769" : "\uE768";
            var label = Text(IsPlaying ? "Pause" : "Play");
            ToolTipService.SetToolTip(miniPlay, label);
            AutomationProperties.SetName(miniPlay, label);
        }
        if (miniGrip is not null) ToolTipService.SetToolTip(miniGrip, Text("ResizeWindow"));
    }

    private void ApplyMiniSkin(SkinTokens tokens)
    {
        // This returns until the controls exist; SetMiniPlayer calls it again right after building
        // them.
        if (miniChrome is null || miniGrip is null) return;
        miniChrome.Background = new SolidColorBrush(tokens.Surface);
        var foreground = new SolidColorBrush(tokens.Text);
        foreach (var button in new[]
        { miniPlay!, miniRestore!, miniClose! }) ((FontIcon)button.Content).Foreground = foreground;
        ((FontIcon)miniGrip.Child).Foreground = foreground;
    }

    private void BeginMiniGesture(PointerRoutedEventArgs args)
    {
        // Presses are ignored outside mini mode, and while a comparison-divider drag owns a
        // pointer.
        if (!miniPlayer || comparePointer is not null) return;
        var point = args.GetCurrentPoint(videoInput);
        if (!point.Properties.IsLeftButtonPressed) return;
        MiniInputDiagnostics = (MiniInputDiagnostics.Pressed + 1, MiniInputDiagnostics.Accepted, MiniInputDiagnostics.Updated);
        // Example: for a 320×180 video area, a press resizes only when X ≥ 282 and Y ≥ 142;
        // anywhere else it moves the window.
        var resize = point.Position.X >= videoInput.ActualWidth - 38 && point.Position.Y >= videoInput.ActualHeight - 38;
        var begin = Actions.BeginMiniGesture;
        // With no host handler, or if capture fails, the press is left unhandled and no gesture
        // starts.
        if (begin is null || !videoInput.CapturePointer(args.Pointer)) return;
        miniPointer = args.Pointer.PointerId;
        MiniInputDiagnostics = (MiniInputDiagnostics.Pressed, MiniInputDiagnostics.Accepted + 1, MiniInputDiagnostics.Updated);
        args.Handled = true;
        // The resize hold is set before the host is told to begin, and EndMiniGesture clears it.
        if (resize) view.HoldResize(true);
        begin(resize);
    }

    private void UpdateMiniGesture(PointerRoutedEventArgs args)
    {
        // Moves from any pointer other than the captured one are ignored.
        if (miniPointer != args.Pointer.PointerId) return;
        MiniInputDiagnostics = (MiniInputDiagnostics.Pressed, MiniInputDiagnostics.Accepted, MiniInputDiagnostics.Updated + 1);
        // If the button is up while capture is still held, the missed release is treated as the
        // end of the gesture.
        if (!args.GetCurrentPoint(videoInput).Properties.IsLeftButtonPressed)
        {
            EndMiniGesture(args);
            return;
        }
        args.Handled = true;
        Actions.UpdateMiniGesture?.Invoke();
    }

    /// <summary>
    /// Release, capture loss and cancel all end here. The id check means only the gesture's own
    /// pointer ends it.
    /// </summary>
    private void EndMiniGesture(PointerRoutedEventArgs args)
    {
        if (miniPointer != args.Pointer.PointerId) return;
        // miniPointer is cleared before the capture is released, so a capture-lost event raised by
        // the release finds no match.
        miniPointer = null;
        args.Handled = true;
        Actions.EndMiniGesture?.Invoke();
        view.HoldResize(false);
        videoInput.ReleasePointerCapture(args.Pointer);
    }
}
