/*
 * Event handlers that turn taps, pointer moves, flyout state and slider changes into stage
 * commands and HUD visibility changes. A tap starts the 250 ms singleClick timer, and a double tap
 * stops it and toggles full screen, so playback toggles only when no double tap follows.
 * openFlyouts, pointerInHud and the playback state decide in Idled whether the HUD may fade once
 * the idle timer fires. The five Drag handlers pass video pointer events on to the mini-player
 * gesture methods. SetEqualizer and SetSegment push settings to the player or to the skip button.
 */
using System;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using VPlayer.Core;

namespace VPlayer.UI.WinUI;

public sealed partial class VPlayerStage
{
    private readonly Button segmentButton;
    /// <summary>
    /// Localization key for the skip button's label; null means the button is hidden.
    /// </summary>
    private string? segmentKey;

    /// <summary>
    /// The last normalized settings sent to the player; SetEqualizer compares new input against
    /// these.
    /// </summary>
    public AudioEqualizerSettings Equalizer { get; private set; }

    private void SingleClick(object? sender, object? args)
    {
        // The timer is one-shot: it is stopped on its first tick so that one tap gives one toggle.
        singleClick.Stop();
        Execute(PlayerCommand.TogglePlayback);
    }

    private void FlyoutOpened(object? sender, object? args)
    {
        // While this count is above zero, Idled does not fade the HUD.
        openFlyouts++;
        Reveal();
    }

    private void FlyoutClosed(object? sender, object? args)
    {
        openFlyouts--;
        Reveal();
    }

    private void ResetPlacement(object? sender, DoubleTappedRoutedEventArgs args)
    {
        // Double-tapping the Minimal skin's drag handle puts the HUD back in its default position.
        placement.X = placement.Y = 0;
    }

    private void Idled(object? sender, object? args)
    {
        idle.Stop();
        // The HUD fades only while playing, with the pointer off the HUD, no flyout open and no
        // timeline preview showing.
        if (state != PlaybackState.Playing || pointerInHud || openFlyouts != 0 || Timeline.HasPreview) return;
        // Hit-testing is turned off first so clicks pass through the fading HUD; Reveal turns it
        // back on.
        hud.IsHitTestVisible = false;
        HudVisibilityChanged?.Invoke(false);
        // The storyboard is kept in hudFade so Reveal can stop it before it sets the opacity back
        // to 1.
        hudFade = new();
        DoubleAnimation animation = new()
        { From = 1, To = 0, Duration = new(TimeSpan.FromMilliseconds(160)) };
        Storyboard.SetTarget(animation, hud);
        Storyboard.SetTargetProperty(animation, "Opacity");
        hudFade.Children.Add(animation);
        hudFade.Begin();
    }

    private void OsdExpired(object? sender, object? args)
    {
        notice.Stop();
        // The notice hides 1.2 s after the last ShowNotice, because ShowNotice restarts this
        // timer.
        osdPill.Visibility = Visibility.Collapsed;
    }

    private void SingleTapped(object sender, TappedRoutedEventArgs args)
    {
        // Taps do nothing in mini mode, where presses on the video drive window gestures instead.
        if (miniPlayer) return;
        // Focus moves to the stage so later key presses reach KeyPressed.
        Focus(FocusState.Programmatic);
        singleClick.Start();
    }

    private void VideoDoubleTapped(object sender, DoubleTappedRoutedEventArgs args)
    {
        if (miniPlayer) return;
        // Stopping the pending single-click keeps a double tap from also toggling playback.
        singleClick.Stop();
        Execute(PlayerCommand.ToggleFullScreen);
    }

    private void PointerActivity(object sender, PointerRoutedEventArgs args) => Reveal();

    private void PointerInHud(object sender, PointerRoutedEventArgs args) => pointerInHud = true;

    private void PointerLeftHud(object sender, PointerRoutedEventArgs args)
    {
        pointerInHud = false;
        Reveal();
    }

    /// <summary>
    /// Every pointer event on the video area is passed on, and the mini gesture methods ignore it
    /// outside mini mode or for other pointers.
    /// </summary>
    private void DragBegan(object sender, PointerRoutedEventArgs args) => BeginMiniGesture(args);
    private void DragMoved(object sender, PointerRoutedEventArgs args) => UpdateMiniGesture(args);
    private void DragEnded(object sender, PointerRoutedEventArgs args) => EndMiniGesture(args);
    private void DragLost(object sender, PointerRoutedEventArgs args) => EndMiniGesture(args);
    private void DragCanceled(object sender, PointerRoutedEventArgs args) => EndMiniGesture(args);

    private void TogglePlay() => Execute(PlayerCommand.TogglePlayback);
    private void SeekBackward() => Execute(PlayerCommand.SeekBack);
    private void SeekForward() => Execute(PlayerCommand.SeekForward);
    private void Previous() => Execute(PlayerCommand.PreviousEpisode);
    private void Next() => Execute(PlayerCommand.NextEpisode);
    private void Mute() => Execute(PlayerCommand.ToggleMute);
    private void Statistics() => Execute(PlayerCommand.Statistics);
    private void Pin() => Execute(PlayerCommand.ToggleAlwaysOnTop);
    private void Mini() => Execute(PlayerCommand.ToggleMiniPlayer);
    private void Full() => Execute(PlayerCommand.ToggleFullScreen);

    private void VolumeChanged(object sender, RangeBaseValueChangedEventArgs args)
    {
        // refreshingVolume is set while SetAudio writes the slider, so that write does not call
        // SetAudio again.
        if (!refreshingVolume) SetAudio(Audio with { Volume = (float)args.NewValue });
    }

    private void Segment(object sender, RoutedEventArgs e) => Execute(PlayerCommand.SkipSegment);

    private void SurfaceChanged(object sender, SizeChangedEventArgs args)
    {
        // FitTransport reads the transport's new width as the controls' minimum width in the
        // Cinema skin.
        FitTransport();
    }

    private void ThemeChanged(FrameworkElement element, object? args) => ApplySkin();

    private void ShellSizeChanged(object sender, SizeChangedEventArgs args)
    {
        // A smaller stage may leave the dragged HUD out of bounds, and the divider's pixel
        // position depends on the width.
        ClampPlacement();
        UpdateCompareDivider();
    }

    public void SetEqualizer(AudioEqualizerSettings settings)
    {
        // Normalized settings are compared field by field, and an unchanged value is neither
        // pushed to the player nor reported.
        var normalized = settings.Normalized();
        // When the stored BandsDb is null, the ?. gives null, which is not true, so the new
        // settings are applied.
        if (Equalizer.Enabled == normalized.Enabled && Equalizer.DialogueBoost == normalized.DialogueBoost &&
            Equalizer.BandsDb?.SequenceEqual(normalized.BandsDb) == true) return;
        Equalizer = normalized;
        Player.SetAudioEqualizer(normalized);
        SettingsChanged?.Invoke();
    }

    internal Button SegmentButton => segmentButton;

    public void SetSegment(MediaSegment? segment)
    {
        // The cases are tested in order. Example: a final intro segment with a next episode gives
        // "NextEpisode", and without one it gives "SkipIntro". Any other segment gives
        // "SkipCredits", and null hides the button.
        segmentKey = segment switch
        {
            { FinalSegment: true } when HasNextEpisode => "NextEpisode",
            { Kind: MediaSegmentKind.Intro } => "SkipIntro",
            { } => "SkipCredits",
            _ => null
        };
        segmentButton.Content = segmentKey is null ? null : Text(segmentKey);
        // The button is hidden in mini mode even when a key is set; SetMiniPlayer applies the same
        // rule on a mode change.
        segmentButton.Visibility = segmentKey is not null && !miniPlayer
            ? Visibility.Visible : Visibility.Collapsed;
    }
}
