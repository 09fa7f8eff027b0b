/*
 * A media timeline control that stacks a transparent Slider over a drawn progress bar and chapter
 * markers, so the Slider takes all input while the bar shows the position. Slider value changes
 * resize the played and remaining columns and, unless they came from SetMedia or SetPosition, seek
 * the player. Hovering requests debounced thumbnails that appear in a flyout above the control,
 * and a host can request one through PreviewAtAsync. SetMedia sets the duration and chapters that
 * every position calculation uses. The dragging, updating, hostPreview and request fields are
 * shared state that decides which events seek, preview or clear.
 */
using System.Diagnostics;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;
using VPlayer.Core;

namespace VPlayer.UI.WinUI;

public sealed class TimelineScrubber : Grid, IDisposable
{
    private readonly VPlayer.Core.VPlayer player;
    private readonly Slider slider = new() { Minimum = 0, Maximum = 1, StepFrequency = 1 };
    private readonly Border progressLine = new() { Height = 3, IsHitTestVisible = false };
    /// <summary>
    /// The two star widths always add up to 1, so the played column's width is the played fraction
    /// of the track.
    /// </summary>
    private readonly ColumnDefinition played = new() { Width = new(0, GridUnitType.Star) }, remaining = new();
    private readonly Border playedBar = new(), rail = new(), previewCard = new()
    {
        CornerRadius = new(11), BorderThickness = new(1), Padding = new(6),
        Shadow = new ThemeShadow(), Translation = new(0, 0, 16)
    }, timestamp = new()
    {
        CornerRadius = new(10), Padding = new(9, 2, 9, 2), HorizontalAlignment = HorizontalAlignment.Center
    };
    private Storyboard? progressAnimation;
    private readonly Canvas markers = new() { IsHitTestVisible = false };
    private readonly Image thumbnail = new() { MaxWidth = 224, MaxHeight = 130 };
    private readonly TextBlock time = new() { HorizontalAlignment = HorizontalAlignment.Center };
    private readonly Flyout preview = new() { ShouldConstrainToRootBounds = true };
    /// <summary>
    /// Used only while dragging, to let at most one fast seek through every 100 ms.
    /// </summary>
    private readonly Stopwatch lastFastSeek = Stopwatch.StartNew();
    private IReadOnlyList<ChapterInfo> chapters = [];
    private CancellationTokenSource? request;
    private long duration;
    /// <summary>
    /// updating marks value changes made in code so Changed does not seek. dragging lasts from
    /// press until release or capture loss. hostPreview stays true while a host-requested preview
    /// is pending, which blocks hover previews and stops pointer exit from clearing it.
    /// </summary>
    private bool updating, dragging, disposed, hostPreview;
    /// <summary>
    /// The last requested preview position, used to skip hover requests that are too close to it.
    /// </summary>
    private long? previewTime;
    public event Action<EncodedImage>? PreviewReady;
    public bool HasPreview => preview.IsOpen;

    public TimelineScrubber(VPlayer.Core.VPlayer player)
    {
        this.player = player;
        Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent);
        MinHeight = 28;
        Grid.SetColumn(rail, 1);
        Grid track = new()
        {
            CornerRadius = new(3),
            ColumnDefinitions = { played, remaining },
            Children =
            {
                playedBar,
                rail
            }
        };
        progressLine.Child = track;
        progressLine.VerticalAlignment = VerticalAlignment.Center;
        progressLine.Margin = new(6, 0, 6, 0);
        Children.Add(progressLine);
        // The slider is invisible but sits above the progress line in the same cell, so it gets
        // the pointer and focus. The markers are added after it with hit testing off.
        slider.Opacity = 0;
        Children.Add(slider);
        Children.Add(markers);
        timestamp.Child = time;
        Typography.SetNumeralAlignment(time, FontNumeralAlignment.Tabular);
        previewCard.Child = new StackPanel
        {
            Spacing = 5,
            Children = { new Border { CornerRadius = new(6), Child = thumbnail }, timestamp }
        };
        preview.Content = previewCard;
        slider.GotFocus += (_, _) => AnimateRail(6);
        slider.LostFocus += (_, _) => AnimateRail(3);
        slider.ValueChanged += Changed;
        // The third argument (handledEventsToo) is true because the Slider handles pointer presses
        // itself, and without it Pressed and Released would not run.
        slider.AddHandler(PointerPressedEvent, new PointerEventHandler(Pressed), true);
        slider.AddHandler(PointerReleasedEvent, new PointerEventHandler(Released), true);
        // Losing capture ends a drag the same way a release does, so an interrupted drag still
        // ends with an exact seek.
        slider.PointerCaptureLost += Released;
        AddHandler(PointerMovedEvent, new PointerEventHandler(Hovered), true);
        PointerEntered += Hovered;
        PointerEntered += (_, _) => AnimateRail(6);
        PointerExited += (_, args) =>
        {
            var point = args.GetCurrentPoint(this).Position;
            // Exit events whose point is still inside the control's bounds are ignored, so the
            // preview stays open.
            if (point.X >= 0 && point.Y >= 0 && point.X <= ActualWidth && point.Y <= ActualHeight)
            {
                return;
            }
            if (!hostPreview)
            {
                ClearPreview();
            }
            if (slider.FocusState == FocusState.Unfocused) AnimateRail(3);
        };
        // Marker positions depend on ActualWidth, so they are rebuilt on every resize.
        SizeChanged += (_, _) => UpdateMarkers();
    }

    internal void SetAppearance(SkinTokens tokens)
    {
        var c = tokens.Text;
        // The rail uses the text colour at alpha 87. The card border and timestamp reuse this same
        // brush.
        rail.Background = new SolidColorBrush(Windows.UI.Color.FromArgb(87, c.R, c.G, c.B));
        playedBar.Background = new SolidColorBrush(Windows.UI.Color.FromArgb(255, 118, 155, 255));
        previewCard.Background = new SolidColorBrush(tokens.Surface);
        previewCard.BorderBrush = rail.Background;
        timestamp.Background = rail.Background;
        time.Foreground = new SolidColorBrush(c);
    }

    private void AnimateRail(double height)
    {
        // The animation starts from the current rendered height, so a reversal in the middle
        // continues smoothly. Height is set to the target first, so it stays there once the
        // storyboard stops.
        var from = progressLine.ActualHeight;
        progressAnimation?.Stop();
        progressLine.Height = height;
        DoubleAnimation animation = new()
        {
            From = from, To = height, Duration = new(TimeSpan.FromMilliseconds(125)),
            EnableDependentAnimation = true
        };
        Storyboard.SetTarget(animation, progressLine);
        Storyboard.SetTargetProperty(animation, nameof(Height));
        progressAnimation = new Storyboard();
        progressAnimation.Children.Add(animation);
        progressAnimation.Begin();
    }

    public void SetMedia(MediaInfo? info)
    {
        // A null or negative duration becomes 0, which disables the slider. Maximum stays at least
        // 1 so the range is never empty.
        duration = Math.Max(0, info?.DurationMs ?? 0);
        chapters = info?.Chapters ?? [];
        // The reset to 0 below would otherwise seek the player.
        updating = true;
        slider.Value = 0;
        slider.Maximum = Math.Max(1, duration);
        UpdateProgress(0);
        slider.IsEnabled = duration > 0;
        updating = false;
        ClearPreview();
        UpdateMarkers();
    }

    public void SetPosition(long milliseconds)
    {
        if (dragging) return;
        updating = true;
        slider.Value = Math.Clamp(milliseconds, 0, duration);
        updating = false;
    }

    private void UpdateMarkers()
    {
        markers.Children.Clear();
        if (duration <= 0) return;
        foreach (var chapter in chapters)
        {
            TextBlock marker = new() { Text = "│", FontSize = 9, Opacity = 0.85 };
            // The 12 matches the progress line's two 6 px margins. For example, a chapter at 30000
            // of 120000 ms on a 412 px control goes to 0.25 * 400 + 5 = 105.
            Canvas.SetLeft(marker, Math.Clamp((double)chapter.StartMs / duration, 0, 1)
                * Math.Max(1, ActualWidth - 12) + 5);
            Canvas.SetTop(marker, 7);
            markers.Children.Add(marker);
        }
    }

    private void Pressed(object sender, PointerRoutedEventArgs args)
    {
        dragging = true;
        ClearPreview();
    }

    private void Changed(object sender, RangeBaseValueChangedEventArgs args)
    {
        // The bar is updated for every change, including ones made in code, before the checks that
        // decide whether to seek.
        UpdateProgress(args.NewValue);
        if (updating || duration <= 0) return;
        if (!dragging)
        {
            player.Seek((long)args.NewValue);
            return;
        }
        // While dragging, fast seeks are throttled. Released then issues the exact seek to the
        // final value.
        if (lastFastSeek.ElapsedMilliseconds >= 100)
        {
            player.Seek((long)args.NewValue, SeekMode.Fast);
            lastFastSeek.Restart();
        }
    }

    private void UpdateProgress(double position)
    {
        // For example, position 45000 of 180000 gives 0.25 played and 0.75 remaining. A duration
        // of 0 shows nothing played.
        var fraction = duration > 0 ? Math.Clamp(position / duration, 0, 1) : 0;
        played.Width = new(fraction, GridUnitType.Star);
        remaining.Width = new(1 - fraction, GridUnitType.Star);
    }

    private void Released(object sender, PointerRoutedEventArgs args)
    {
        if (!dragging) return;
        dragging = false;
        player.Seek((long)slider.Value);
    }

    private async void Hovered(object sender, PointerRoutedEventArgs args)
    {
        if (disposed || duration <= 0 || dragging || hostPreview || ActualWidth <= 0) return;
        var point = args.GetCurrentPoint(this).Position;
        // For example, x = 100 on a 400 px control with a 60000 ms duration previews 15000 ms.
        var position = (long)(Math.Clamp(point.X / ActualWidth, 0, 1) * duration);
        // An async void handler has no caller to observe errors, so cancellation and playback
        // failures are handled here.
        try { await PreviewAsync(position, false); }
        catch (OperationCanceledException) { }
        catch (PlaybackException) { }
    }

    public Task PreviewAtAsync(long position) => PreviewAsync(position, true);

    private async Task PreviewAsync(long position, bool fromHost)
    {
        if (disposed || duration <= 0 || dragging) return;
        position = Math.Clamp(position, 0, duration);
        // Hover requests within max(250 ms, duration/1000) of the last one are skipped. For a
        // 7,200,000 ms file that is 7200 ms. Host requests always proceed.
        if (!fromHost && previewTime is long t && Math.Abs(t - position) < Math.Max(250, duration / 1000))
        {
            return;
        }
        previewTime = position;
        request?.Cancel();
        var current = new CancellationTokenSource();
        request = current;
        hostPreview = fromHost;
        try
        {
            // The delay debounces requests: a newer request cancels this token and ends this one
            // here.
            await Task.Delay(125, current.Token);
            // The media revision is rechecked after each await, so a thumbnail for media that has
            // since changed, or for a superseded request, is dropped.
            var revision = player.MediaRevision;
            var image = await player.ThumbnailAsync(position, 224, current.Token);
            if (current.IsCancellationRequested || disposed || revision != player.MediaRevision) return;
            BitmapImage source = new();
            using MemoryStream pngBytes = new(image.PngBytes, false);
            using var stream = pngBytes.AsRandomAccessStream();
            await source.SetSourceAsync(stream);
            if (current.IsCancellationRequested || disposed || revision != player.MediaRevision) return;
            thumbnail.Source = source;
            time.Text = FormatTime(position);
            if (!preview.IsOpen)
            {
                preview.ShowAt(this, new FlyoutShowOptions
                {
                    Placement = FlyoutPlacementMode.Top,
                    ShowMode = FlyoutShowMode.Transient
                });
            }
            // Subscribers get the encoded image only after it is shown.
            PreviewReady?.Invoke(image);
        }
        finally
        {
            // Only the newest request clears the shared state, so an older request finishing
            // cannot reset hostPreview for a newer one.
            if (ReferenceEquals(request, current))
            {
                request = null;
                hostPreview = false;
            }
            current.Dispose();
        }
    }

    /// <summary>
    /// Negative inputs are clamped to zero before formatting as hh:mm:ss.
    /// </summary>
    internal static string FormatTime(long ms) => TimeSpan.FromMilliseconds(Math.Max(0, ms)).ToString(@"hh\:mm\:ss");

    private void ClearPreview()
    {
        // Forgetting the last position means the next hover is not skipped as too close.
        previewTime = null;
        request?.Cancel();
        if (preview.IsOpen) preview.Hide();
        thumbnail.Source = null;
    }

    public void Dispose()
    {
        // Repeat calls do nothing. The disposed flag also stops pending previews from showing
        // after disposal.
        if (disposed) return;
        disposed = true;
        progressAnimation?.Stop();
        ClearPreview();
    }
}
