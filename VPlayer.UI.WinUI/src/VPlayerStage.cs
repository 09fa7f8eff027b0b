/*
 * VPlayerStage is a Grid that stacks, from bottom to top, the swap-chain video panel, a black
 * curtain with a progress ring, a transparent input layer, the host overlay, the comparison labels
 * and divider, statistics, the notice pill, the skip button and the HUD. The constructor builds
 * and wires all of these and subscribes to player events. Those events are run on the UI thread
 * through OnUi, and Dispose unsubscribes from them. Buttons, keys, the wheel and the context menu
 * all go through Execute, which reveals the HUD before it acts. The Set methods store a setting,
 * pass it to Player and raise SettingsChanged. The curtain stays up until a first frame arrives
 * for the expected media revision.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using VPlayer.Core;
using Windows.System;
using Windows.UI;
using Windows.UI.Core;

namespace VPlayer.UI.WinUI;

public sealed partial class VPlayerStage : Grid, IDisposable
{
    private readonly Border compareDivider;
    private readonly TranslateTransform compareTranslation;
    private readonly Grid compareLabels;
    private readonly TextBlock originalLabel, enhancedLabel;
    /// <summary>
    /// Id of the pointer dragging the comparison divider, or null. BeginMiniGesture also refuses to
    /// start while it is set.
    /// </summary>
    private uint? comparePointer;
    /// <summary>
    /// The press's distance from the divider centre, kept so the divider does not jump under the
    /// pointer. Example: width 1000 and split .5, a press at X 510 gives an offset of 10; moving to
    /// 610 sets the split to (610 − 10) / 1000 = .6.
    /// </summary>
    private double compareGrabOffset;
    private readonly Grid videoInput;
    private readonly Border hud;
    /// <summary>
    /// Drag handle shown only in the Minimal skin; its manipulation deltas move the HUD through
    /// placement.
    /// </summary>
    private readonly Border drag;
    private readonly Border grip;
    private readonly StackPanel playbackControls;
    private readonly StackPanel optionsControls;
    private readonly Grid controls;
    private readonly ScrollViewer transport;
    private readonly TextBlock clock;
    private readonly ProgressRing buffering;
    private readonly Border videoCurtain;
    private readonly Border osdPill;
    private readonly TextBlock osdText;
    /// <summary>
    /// The HUD's offset from its docked position in the Minimal skin, kept in range by
    /// ClampPlacement and reset to zero by the Skin setter.
    /// </summary>
    private readonly TranslateTransform placement;
    private readonly DispatcherTimer idle;
    private readonly DispatcherTimer notice;
    private readonly DispatcherTimer singleClick;
    private readonly PlaybackStatisticsOverlay stats;
    private readonly Button play;
    private readonly Button mute;
    private readonly Button previousEpisode;
    private readonly Button nextEpisode;
    private readonly Slider volume;
    private readonly SwapChainView view;
    private readonly VPlayerSwapChainSurface surface;
    /// <summary>
    /// Holds each button that Control creates, including the mini-player ones; ApplySkin and
    /// RefreshLanguage loop over it.
    /// </summary>
    private readonly List<Button> localizedButtons;
    private readonly PlaybackPanels panels;
    private bool disposed;
    /// <summary>
    /// True only while SetAudio writes the slider, so VolumeChanged skips that write.
    /// </summary>
    private bool refreshingVolume;
    private bool pointerInHud;
    /// <summary>
    /// Count of open flyouts, from the context menu and the panel buttons; while it is above zero
    /// the HUD stays visible and PlaybackKeyPolicy is told of it.
    /// </summary>
    private int openFlyouts;
    private Flyout? subtitlesFlyout;
    private readonly MenuFlyout contextMenu;
    private Storyboard? hudFade;
    /// <summary>
    /// Media length in ms; 0 when unknown or when there is no media, which leaves relative seeks
    /// without an upper bound.
    /// </summary>
    private long duration;
    private PlaybackState state;
    private VPlayerSkin skin;
    private ElementTheme theme;
    /// <summary>
    /// First-frame notices for media revisions below this value do not lift the curtain.
    /// </summary>
    private ulong minimumVisibleRevision;
    /// <summary>
    /// True from PrepareForMediaLoad until MediaLoadStarted or AbortMediaLoad, and while true no
    /// first frame lifts the curtain.
    /// </summary>
    private bool preparingMedia;

    public VPlayerStage(Window window, VPlayer.Core.VPlayer player, PlayerStageActions actions)
    {
        Player = player;
        Actions = actions;
        localizedButtons = new();
        panels = new PlaybackPanels(this);
        Background = new SolidColorBrush(Colors.Black);
        // A Grid is not a tab stop by default; the stage takes focus so keys reach KeyPressed.
        IsTabStop = true;

        VideoPanel = new SwapChainPanel();
        videoCurtain = new Border { Background = new SolidColorBrush(Colors.Black) };
        buffering = new ProgressRing { Width = 48, Height = 48, IsActive = false, Visibility = Visibility.Collapsed };
        // A transparent background makes the whole video area hit-testable.
        videoInput = new Grid { Background = new SolidColorBrush(Colors.Transparent) };
        Overlay = new Grid();
        // The 24 px transparent border gives the 2 px divider line a wider hit target.
        compareDivider = new Border { Width = 24, HorizontalAlignment = HorizontalAlignment.Left, Background = new SolidColorBrush(Colors.Transparent), Visibility = Visibility.Collapsed };
        compareTranslation = new TranslateTransform();
        compareLabels = new Grid { VerticalAlignment = VerticalAlignment.Top, Margin = new(0, 12, 0, 0), IsHitTestVisible = false, Visibility = Visibility.Collapsed };
        originalLabel = new TextBlock();
        enhancedLabel = new TextBlock();
        stats = new PlaybackStatisticsOverlay { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top, Margin = new(16), Visibility = Visibility.Collapsed };
        osdText = new TextBlock { FontSize = 15 };
        osdPill = new Border { Child = osdText, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Top, Margin = new(0, 24, 0, 0), Padding = new(14, 6, 14, 6), CornerRadius = new(16), IsHitTestVisible = false, Visibility = Visibility.Collapsed };
        segmentButton = new Button { HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Bottom, Margin = new(0, 0, 24, 140), Visibility = Visibility.Collapsed };

        playbackControls = new StackPanel { Orientation = Orientation.Horizontal, VerticalAlignment = VerticalAlignment.Center };
        optionsControls = new StackPanel { Orientation = Orientation.Horizontal, VerticalAlignment = VerticalAlignment.Center };
        TrailingControls = new StackPanel { Orientation = Orientation.Horizontal, VerticalAlignment = VerticalAlignment.Center };
        // Buttons whose reference is not kept here are still reached through localizedButtons.
        previousEpisode = Control(playbackControls, "PreviousEpisode", "\uE892", Previous);
        Control(playbackControls, "SeekBack", "\uED3C", SeekBackward);
        play = Control(playbackControls, "Play", "\uE768", TogglePlay);
        Control(playbackControls, "SeekForward", "\uED3D", SeekForward);
        nextEpisode = Control(playbackControls, "NextEpisode", "\uE893", Next);
        // Both episode buttons start hidden until SetEpisodeNavigation shows them.
        previousEpisode.Visibility = nextEpisode.Visibility = Visibility.Collapsed;
        mute = Control(playbackControls, "Mute", "\uE995", Mute);
        // Volume runs to 2, the 200% that Gain also allows.
        volume = new Slider { Width = 96, Minimum = 0, Maximum = 2, StepFrequency = .01, Value = Audio.Volume, VerticalAlignment = VerticalAlignment.Center };
        playbackControls.Children.Add(volume);
        // These buttons open flyouts whose content the panel factory rebuilds on each opening.
        Control(optionsControls, "Audio", "\uE8D6", panel: panels.Audio);
        Control(optionsControls, "Subtitles", "\uED1E", panel: panels.Subtitles);
        Control(optionsControls, "Speed", "\uEC4A", panel: panels.Speed);
        Control(optionsControls, "Video", "\uE714", panel: panels.Video);
        Control(optionsControls, "Statistics", "\uE9D9", Statistics);
        // Pin and mini-player buttons exist only if the actions passed in here provide a handler;
        // setting Actions later does not add them.
        if (actions.ToggleAlwaysOnTop is not null) Control(optionsControls, "ToggleAlwaysOnTop", "\uE718", Pin);
        if (actions.ToggleMiniPlayer is not null) Control(optionsControls, "ToggleMiniPlayer", "\uE944", Mini);
        Control(optionsControls, "FullScreen", "\uE740", Full);
        clock = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new(8, 0, 8, 0), Text = "00:00:00 / 00:00:00" };
        controls = new Grid();
        // Columns: playback controls sized to content, the clock taking the spare width, then
        // options and the host's trailing controls.
        foreach (var width in new[] { GridLength.Auto, new GridLength(1, GridUnitType.Star), GridLength.Auto, GridLength.Auto })
            controls.ColumnDefinitions.Add(new() { Width = width });
        controls.Children.Add(playbackControls);
        controls.Children.Add(clock);
        controls.Children.Add(optionsControls);
        controls.Children.Add(TrailingControls);
        Grid.SetColumn(clock, 1);
        Grid.SetColumn(optionsControls, 2);
        Grid.SetColumn(TrailingControls, 3);
        // When the stage is narrower than the controls row, the row scrolls sideways rather than
        // wrapping.
        transport = new ScrollViewer { Content = controls, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, VerticalScrollBarVisibility = ScrollBarVisibility.Disabled, VerticalScrollMode = ScrollMode.Disabled };
        Timeline = new TimelineScrubber(player);
        grip = new Border { Width = 36, Height = 4, CornerRadius = new(2), HorizontalAlignment = HorizontalAlignment.Center };
        // The Minimal skin's HUD is dragged by this handle and double-tapped back into place.
        drag = new Border { Child = grip, Height = 14, Background = new SolidColorBrush(Colors.Transparent), ManipulationMode = ManipulationModes.TranslateX | ManipulationModes.TranslateY };
        var hudContent = new StackPanel { Spacing = 4 };
        hudContent.Children.Add(drag);
        hudContent.Children.Add(Timeline);
        hudContent.Children.Add(transport);
        placement = new TranslateTransform();
        hud = new Border { Child = hudContent, VerticalAlignment = VerticalAlignment.Bottom, RenderTransform = placement };

        // Later children draw above earlier ones, so the curtain covers the video and the HUD sits
        // above everything added here.
        Children.Add(VideoPanel);
        Children.Add(videoCurtain);
        Children.Add(buffering);
        Children.Add(videoInput);
        Children.Add(Overlay);
        // The comparison labels and divider go in here, above the overlay and below statistics and
        // the HUD.
        AttachCompareDivider();
        Children.Add(stats);
        Children.Add(osdPill);
        Children.Add(segmentButton);
        Children.Add(hud);

        // idle fades the HUD after 3 s of no activity during playback, notice hides the pill after
        // 1.2 s, and singleClick delays a tap's play toggle by 250 ms.
        idle = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
        notice = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1.2) };
        singleClick = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(250) };
        idle.Tick += Idled;
        notice.Tick += OsdExpired;
        singleClick.Tick += SingleClick;

        contextMenu = StageContextMenu.Create(this);
        contextMenu.Opened += FlyoutOpened;
        contextMenu.Closed += FlyoutClosed;
        videoInput.ContextFlyout = contextMenu;
        videoInput.Tapped += SingleTapped;
        videoInput.DoubleTapped += VideoDoubleTapped;
        videoInput.PointerWheelChanged += Wheel;
        // This handler is on the stage itself; it walks up from the original source to decide
        // whether the right-click was on the video.
        PointerReleased += ShowVideoContextMenu;
        // Both handlers run on every move: one reveals the HUD, the other continues a mini-player
        // gesture.
        videoInput.PointerMoved += PointerActivity;
        videoInput.PointerPressed += DragBegan;
        videoInput.PointerMoved += DragMoved;
        videoInput.PointerReleased += DragEnded;
        videoInput.PointerCaptureLost += DragLost;
        videoInput.PointerCanceled += DragCanceled;
        hud.PointerEntered += PointerInHud;
        hud.PointerExited += PointerLeftHud;
        drag.ManipulationDelta += Dragged;
        drag.DoubleTapped += ResetPlacement;
        transport.SizeChanged += SurfaceChanged;
        volume.ValueChanged += VolumeChanged;
        segmentButton.Click += Segment;
        KeyDown += KeyPressed;
        SizeChanged += ShellSizeChanged;
        ActualThemeChanged += ThemeChanged;

        // The view binds swap chains to VideoPanel for the window, and the surface links the
        // player's output to that view.
        view = new SwapChainView(window, VideoPanel);
        surface = new VPlayerSwapChainSurface(player, view);
        player.MediaInfoReady += MediaReady;
        player.TracksChanged += TracksReady;
        player.StateChanged += StateChanged;
        player.PositionChanged += PositionChanged;
        player.MediaLoadStarted += MediaLoadStarted;
        player.FirstFramePresented += OnFirstFramePresented;
        player.PlaybackFailed += MediaFailed;
        player.CustomShaderFailed += OnCustomShaderFailed;
        // The skin is applied last, once every element it colours exists.
        ApplySkin();
    }

    /// <summary>Divider with a non-hit-testable handle, plus side labels. Hidden outside a comparison.</summary>
    private void AttachCompareDivider()
    {
        var indicator = new Grid { IsHitTestVisible = false };
        indicator.Children.Add(new Border
        {
            Width = 2,
            HorizontalAlignment = HorizontalAlignment.Center,
            Background = new SolidColorBrush(Color.FromArgb(0xEE, 0xFF, 0xFF, 0xFF))
        });
        indicator.Children.Add(new Border
        {
            Width = 18,
            Height = 34,
            CornerRadius = new(9),
            Background = new SolidColorBrush(Color.FromArgb(0xD7, 0x14, 0x14, 0x18)),
            BorderBrush = new SolidColorBrush(Color.FromArgb(0xE1, 0xFF, 0xFF, 0xFF)),
            BorderThickness = new(1),
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center
        });
        compareDivider.Child = indicator;
        compareDivider.RenderTransform = compareTranslation;
        // Two columns: UpdateCompareDivider sets the first one's width to the divider centre, so
        // each label sits on its own side of the line.
        compareLabels.ColumnDefinitions.Add(new());
        compareLabels.ColumnDefinitions.Add(new());
        var originalPill = ComparisonLabel(originalLabel, HorizontalAlignment.Left);
        var enhancedPill = ComparisonLabel(enhancedLabel, HorizontalAlignment.Right);
        Grid.SetColumn(enhancedPill, 1);
        compareLabels.Children.Add(originalPill);
        compareLabels.Children.Add(enhancedPill);
        Children.Add(compareLabels);
        UpdateCompareLanguage();
        // The divider is added after the labels so it draws and hit-tests above them.
        Children.Add(compareDivider);
        compareDivider.PointerPressed += BeginCompareDrag;
        compareDivider.PointerMoved += UpdateCompareDrag;
        compareDivider.PointerReleased += EndCompareDrag;
        compareDivider.PointerCanceled += EndCompareDrag;
        compareDivider.PointerCaptureLost += EndCompareDrag;
        // Taps and double taps on the divider are marked handled so they don't bubble on to the
        // stage.
        compareDivider.Tapped += SuppressCompareTap;
        compareDivider.DoubleTapped += SuppressCompareDoubleTap;
    }

    private void UpdateCompareLanguage()
    {
        var label = Text("CompareSplitHint");
        ToolTipService.SetToolTip(compareDivider, label);
        AutomationProperties.SetName(compareDivider, label);
        originalLabel.Text = Text("ComparisonOriginal");
        enhancedLabel.Text = Text("ComparisonEnhanced");
    }

    private static Border ComparisonLabel(TextBlock label, HorizontalAlignment alignment)
    {
        label.Foreground = new SolidColorBrush(Colors.White);
        label.FontSize = 12;
        label.TextTrimming = TextTrimming.CharacterEllipsis;
        return new Border
        {
            Child = label,
            HorizontalAlignment = alignment,
            Margin = new(5, 0, 5, 0),
            Padding = new(7, 3, 7, 3),
            CornerRadius = new(10),
            Background = new SolidColorBrush(Color.FromArgb(0xB4, 0, 0, 0))
        };
    }

    private void UpdateCompareDivider()
    {
        // The divider and labels hide when comparison is off, when the curtain covers the video,
        // or before layout gives a width. Releasing capture here ends a drag in progress.
        if (Video.CompareSplit is not float split || IsVideoObscured || ActualWidth <= 0)
        {
            compareDivider.Visibility = compareLabels.Visibility = Visibility.Collapsed;
            compareDivider.ReleasePointerCaptures();
            return;
        }
        // The divider center is aligned to physical pixels at the current DPI scale.
        var scale = XamlRoot?.RasterizationScale ?? 1;
        var physical = Math.Round(ActualWidth * scale);
        var center = Math.Round(split * physical) / scale;
        compareTranslation.X = center - compareDivider.Width / 2;
        compareLabels.ColumnDefinitions[0].Width = new(center);
        compareLabels.Visibility = compareDivider.Visibility = Visibility.Visible;
    }

    private static float? NormalizeCompareSplit(float? split) =>
        split is not float value || !float.IsFinite(value) ? null : Math.Clamp(value, .05f, .95f);

    private void SetCompareSplit(float? position, bool notify = true)
    {
        var split = NormalizeCompareSplit(position);
        // An unchanged split returns before the player, the divider or listeners are touched.
        if (Video.CompareSplit == split) return;
        Video = Video with { CompareSplit = split };
        Player.SetCompareSplit(split);
        UpdateCompareDivider();
        // Drag moves pass notify false; EndCompareDrag raises SettingsChanged once when the drag
        // finishes.
        if (notify) SettingsChanged?.Invoke();
    }

    /// <summary>Turning comparison on keeps a split already set, else centers it.</summary>
    public void SetComparisonEnabled(bool enabled) => SetCompareSplit(enabled ? Video.CompareSplit ?? .5f : null);

    private void BeginCompareDrag(object sender, PointerRoutedEventArgs args)
    {
        // Only one drag at a time, only while comparison is on, only for a real press, and only
        // once capture succeeds.
        if (comparePointer is not null || Video.CompareSplit is not float split ||
            !IsPressed(args.GetCurrentPoint(this)) || !compareDivider.CapturePointer(args.Pointer)) return;
        comparePointer = args.Pointer.PointerId;
        compareGrabOffset = args.GetCurrentPoint(this).Position.X - split * ActualWidth;
        // This cancels a play toggle that an earlier tap may still have pending.
        singleClick.Stop();
        args.Handled = true;
    }

    private void UpdateCompareDrag(object sender, PointerRoutedEventArgs args)
    {
        if (comparePointer != args.Pointer.PointerId) return;
        var point = args.GetCurrentPoint(this);
        // A move that arrives with no press means the release was missed, so the drag is ended
        // here.
        if (!IsPressed(point))
        {
            EndCompareDrag(sender, args);
            return;
        }
        args.Handled = true;
        // The width check avoids dividing by zero; SetCompareSplit then clamps the result to
        // .05–.95.
        if (ActualWidth > 0) SetCompareSplit((float)((point.Position.X - compareGrabOffset) / ActualWidth), false);
    }

    private void EndCompareDrag(object sender, PointerRoutedEventArgs args)
    {
        // Only the dragging pointer ends the drag; the single SettingsChanged here covers the
        // whole drag.
        if (comparePointer != args.Pointer.PointerId) return;
        comparePointer = null;
        args.Handled = true;
        compareDivider.ReleasePointerCapture(args.Pointer);
        SettingsChanged?.Invoke();
    }

    private static bool IsPressed(PointerPoint point) =>
        point.Properties.IsLeftButtonPressed || point.IsInContact && !point.Properties.IsRightButtonPressed;

    private static void SuppressCompareTap(object sender, TappedRoutedEventArgs args) => args.Handled = true;
    private static void SuppressCompareDoubleTap(object sender, DoubleTappedRoutedEventArgs args) => args.Handled = true;
    public VPlayer.Core.VPlayer Player { get; }
    public PlayerStageActions Actions { get; set; } = PlayerStageActions.None;
    public KeyBindingMap KeyBindings { get; set; } = KeyBindingMap.Default;
    public SwapChainPanel VideoPanel { get; }
    public TimelineScrubber Timeline { get; }
    public StackPanel TrailingControls { get; }
    public Grid Overlay { get; }
    public SurfaceMetrics SurfaceMetrics => view.Metrics;
    /// <summary>
    /// Emptied whenever the state becomes Idle or Loading, and filled again by TracksChanged.
    /// </summary>
    public IReadOnlyList<TrackInfo> Tracks { get; private set; } = Array.Empty<TrackInfo>();
    public AudioSettings Audio { get; private set; } = new();
    public SubtitleSettings Subtitles { get; private set; } = new();
    public VideoRenderSettings Video { get; private set; } = new();
    public double Speed { get; private set; } = 1;
    public bool StatisticsVisible => stats.Visibility == Visibility.Visible;
    public event Action? SettingsChanged;
    public event Action<CustomShaderFailure>? CustomShaderFailed;
    public event Action<bool>? HudVisibilityChanged;
    public event Action<VPlayerSkin>? SkinChanged;

    /// <summary>
    /// The curtain's visibility is the only record of whether the video is hidden.
    /// </summary>
    public bool IsVideoObscured => videoCurtain.Visibility == Visibility.Visible;
    /// <summary>
    /// Both flags come from the buttons' visibility, which SetEpisodeNavigation sets.
    /// </summary>
    internal bool HasPreviousEpisode => previousEpisode.Visibility == Visibility.Visible;
    internal bool HasNextEpisode => nextEpisode.Visibility == Visibility.Visible;
    internal bool IsPlaying => state == PlaybackState.Playing;

    private void ShowVideoContextMenu(object sender, PointerRoutedEventArgs args)
    {
        // The menu opens only on a right-button release, and never in mini mode or while already
        // open.
        if (miniPlayer || contextMenu.IsOpen) return;
        var point = args.GetCurrentPoint(videoInput);
        if (point.Properties.PointerUpdateKind != PointerUpdateKind.RightButtonReleased) return;
        // Controls own their routed context menus; this handler covers the video itself.
        for (DependencyObject? source = args.OriginalSource as DependencyObject; source is not null && source != this;
            source = VisualTreeHelper.GetParent(source))
        {
            // Only a path up through videoInput, VideoPanel or the divider counts as the video; a
            // click in the HUD or an overlay finds none of them and is left alone.
            if (source != videoInput && source != VideoPanel && source != compareDivider) continue;
            // A pending single-click play toggle is cancelled so right-clicking does not also
            // pause.
            singleClick.Stop();
            args.Handled = true;
            contextMenu.ShowAt(videoInput, new FlyoutShowOptions
            {
                Position = point.Position
            });
            return;
        }
    }
    public VPlayerSkin Skin
    {
        get => skin;
        set
        {
            // Changing the skin resets the HUD's drag offset; this setter does not raise
            // SkinChanged, ToggleSkin does.
            skin = value;
            placement.X = placement.Y = 0;
            ApplySkin();
        }
    }

    internal void ToggleSkin()
    {
        Skin = Skin == VPlayerSkin.Cinema ? VPlayerSkin.Minimal : VPlayerSkin.Cinema;
        Reveal();
        SkinChanged?.Invoke(Skin);
    }
    public void PrepareForMediaLoad()
    {
        preparingMedia = true;
        // Example: if the current MediaRevision is 7, the bound becomes 8, so a late first frame
        // from revision 7 does not lift the curtain.
        minimumVisibleRevision = Player.MediaRevision + 1;
        SetCurtain(true, true);
    }

    public void AbortMediaLoad()
    {
        preparingMedia = false;
        // The curtain stays up, but the spinner stops and the preparing flag is cleared.
        SetCurtain(true, false);
    }
    public ElementTheme Theme
    {
        get => theme;
        set
        {
            // Default means ApplySkin follows the element's ActualTheme; any other value forces
            // that theme.
            theme = value;
            RequestedTheme = value;
            ApplySkin();
        }
    }

    public void SetEpisodeNavigation(bool previous, bool next)
    {
        previousEpisode.Visibility = previous ? Visibility.Visible : Visibility.Collapsed;
        nextEpisode.Visibility = next ? Visibility.Visible : Visibility.Collapsed;
    }

    public void RefreshLanguage()
    {
        if (segmentKey is not null) segmentButton.Content = Text(segmentKey);
        UpdateMiniLanguage();
        UpdateCompareLanguage();
        foreach (var button in localizedButtons)
        {
            // The play and mute buttons show their state labels ("Pause" while playing, "Unmute"
            // while muted); every other button uses its Tag key.
            var key = button == play && IsPlaying ? "Pause" : button == mute && Audio.Muted ? "Unmute" : (string)button.Tag!;
            var label = Text(key);
            ToolTipService.SetToolTip(button, label);
            AutomationProperties.SetName(button, label);
        }
    }

    public void SetAudio(AudioSettings settings)
    {
        Audio = settings;
        Player.SetAudioSettings(settings);
        // Writing the slider raises ValueChanged; the flag stops VolumeChanged from calling
        // SetAudio again.
        refreshingVolume = true;
        volume.Value = settings.Volume;
        refreshingVolume = false;
        UpdateMuteGlyph();
        SettingsChanged?.Invoke();
    }

    private void UpdateMuteGlyph()
    {
        ((FontIcon)mute.Content).Glyph = Audio.Muted || Audio.Volume <= 0 ? "\uE74F" :
            Audio.Volume < .34 ? "\uE993" : Audio.Volume < .72 ? "\uE994" : "\uE995";
        var label = Text(Audio.Muted ? "Unmute" : "Mute");
        ToolTipService.SetToolTip(mute, label);
        AutomationProperties.SetName(mute, label);
    }

    public void SetSubtitles(SubtitleSettings settings)
    {
        Subtitles = settings;
        Player.SetSubtitleSettings(settings);
        SettingsChanged?.Invoke();
    }

    public void SetVideo(VideoRenderSettings settings)
    {
        // The split is clamped before it is stored, so Video never holds an out-of-range value.
        settings = settings with { CompareSplit = NormalizeCompareSplit(settings.CompareSplit) };
        Video = settings;
        Player.SetVideoSettings(settings);
        UpdateCompareDivider();
        SettingsChanged?.Invoke();
    }

    public void SetCustomShaders(IReadOnlyList<CustomShaderSettings> shaders)
    {
        // Only the first 16 entries are checked; of those, sources over 4 MiB in UTF-8 or
        // containing NUL are dropped. A 17th valid shader is cut even if earlier ones were
        // removed.
        var valid = shaders.Take(16).Where(shader =>
            System.Text.Encoding.UTF8.GetByteCount(shader.Source) <= 4 * 1024 * 1024 &&
            !shader.Source.Contains('\0')).ToArray();
        SetVideo(Video with { CustomShaders = valid });
    }

    public void SetSpeed(double speed)
    {
        // The speed is clamped to .25–4 and shown with up to two decimals, so 1.5 shows as "1.5×"
        // and 1 as "1×".
        Speed = Math.Clamp(speed, .25, 4);
        Player.SetSpeed(Speed);
        ShowNotice($"{Speed:0.##}×");
        SettingsChanged?.Invoke();
    }

    public void ShowNotice(string message)
    {
        osdText.Text = message;
        osdPill.Visibility = Visibility.Visible;
        // Restarting the timer gives each new message the full 1.2 s.
        notice.Stop();
        notice.Start();
    }

    public void Execute(PlayerCommand command)
    {
        // Any command reveals the HUD first, even one that then does nothing.
        Reveal();
        switch (command)
        {
            case PlayerCommand.TogglePlayback:
                // The toggle reads the last StateChanged value, not the player directly.
                if (state == PlaybackState.Playing) Player.Pause(); else Player.Play();
                break;
            // Seek steps are 5 s; Slower and Faster move the speed by 0.1.
            case PlayerCommand.SeekBack: SeekRelative(-5_000); break;
            case PlayerCommand.SeekForward: SeekRelative(5_000); break;
            case PlayerCommand.Quieter: Gain(-0.05f); break;
            case PlayerCommand.Louder: Gain(0.05f); break;
            case PlayerCommand.ToggleFullScreen: Actions.ToggleFullScreen?.Invoke(); break;
            case PlayerCommand.ExitFullScreen: Actions.ExitFullScreen?.Invoke(); break;
            case PlayerCommand.ToggleMute:
                SetAudio(Audio with { Muted = !Audio.Muted });
                ShowNotice(Text(Audio.Muted ? "Muted" : "Unmuted"));
                break;
            case PlayerCommand.Screenshot: Actions.Screenshot?.Invoke(); break;
            case PlayerCommand.CycleAudio:
                var audio = Tracks.Where(t => t.Kind == TrackKind.Audio).ToArray();
                if (audio.Length > 0)
                {
                    // FindIndex returns −1 when no track is selected, giving index 0. Example:
                    // with three tracks and the third selected, (2 + 1) % 3 picks the first.
                    var selected = audio[(Array.FindIndex(audio, t => t.Selected) + 1) % audio.Length];
                    Player.SelectTrack(TrackKind.Audio, selected.Id);
                    ShowNotice(selected.Label);
                }
                break;
            case PlayerCommand.Statistics:
                stats.Visibility = StatisticsVisible ? Visibility.Collapsed : Visibility.Visible;
                // The overlay is filled at once when shown; PositionChanged keeps it updated after
                // that.
                if (StatisticsVisible) stats.Update(Player.Stats, Text);
                break;
            // Rounding to two places stops float drift, so 1.0 − .1 lands on .9 exactly.
            case PlayerCommand.Slower: SetSpeed(Math.Round(Speed - .1, 2)); break;
            case PlayerCommand.Faster: SetSpeed(Math.Round(Speed + .1, 2)); break;
            case PlayerCommand.PreviousFrame: Player.FrameStep(false); break;
            case PlayerCommand.NextFrame: Player.FrameStep(true); break;
            // When a when-guard fails, no case matches and the command does nothing.
            case PlayerCommand.PreviousEpisode when HasPreviousEpisode: Actions.PreviousEpisode?.Invoke(); break;
            case PlayerCommand.NextEpisode when HasNextEpisode: Actions.NextEpisode?.Invoke(); break;
            case PlayerCommand.ToggleMiniPlayer: Actions.ToggleMiniPlayer?.Invoke(); break;
            case PlayerCommand.ToggleAlwaysOnTop: Actions.ToggleAlwaysOnTop?.Invoke(); break;
            // Unlike SetComparisonEnabled, turning comparison on here always starts at the centre.
            case PlayerCommand.ToggleCompareSplit: SetCompareSplit(Video.CompareSplit is null ? .5f : null); break;
            case PlayerCommand.SkipSegment when segmentKey is not null: Actions.SkipSegment?.Invoke(); break;
            case PlayerCommand.OpenFile: Actions.OpenFile?.Invoke(); break;
            case PlayerCommand.OpenSubtitle: Actions.OpenSubtitle?.Invoke(); break;
        }
    }

    private void Wheel(object sender, PointerRoutedEventArgs args)
    {
        // Only the sign of the wheel delta is used, so each notch gives one step. With Shift held
        // it seeks 5 s, otherwise it changes volume by 5%.
        var direction = Math.Sign(args.GetCurrentPoint(videoInput).Properties.MouseWheelDelta);
        if (InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift).HasFlag(CoreVirtualKeyStates.Down))
            SeekRelative(direction * 5_000);
        else Gain(direction * .05f);
        args.Handled = true;
    }

    private void Gain(float delta)
    {
        // Volume stays within 0–2; the notice shows the new value as a percentage.
        SetAudio(Audio with { Volume = Math.Clamp(Audio.Volume + delta, 0, 2) });
        ShowNotice($"{Audio.Volume:P0}");
    }

    private void SeekRelative(long distance)
    {
        // Example: at 3000 ms a 5 s back-seek clamps to 0. With duration 0 (unknown) there is no
        // upper bound.
        var next = Math.Clamp(Player.Position.PositionMs + distance, 0, duration > 0 ? duration : long.MaxValue);
        Player.Seek(next, SeekMode.Exact);
        ShowNotice(TimelineScrubber.FormatTime(next));
    }

    private void KeyPressed(object sender, KeyRoutedEventArgs args) => HandlePlaybackKey(args);

    public static bool HasKeyboardInputContext(XamlRoot? root, object? originalSource)
    {
        // True when the event source or the focused element sits inside a text editor, combo box
        // or menu item, or when any popup other than a tooltip is open.
        var focused = root is null ? null : FocusManager.GetFocusedElement(root) as DependencyObject;
        if (IsEditor(originalSource as DependencyObject) || IsEditor(focused)) return true;
        return root is not null && VisualTreeHelper.GetOpenPopupsForXamlRoot(root)
            .Any(popup => popup.IsOpen && popup.Child is not ToolTip);
    }

    private static bool IsEditor(DependencyObject? element)
    {
        for (DependencyObject? current = element; current is not null; current = VisualTreeHelper.GetParent(current))
            if (current is TextBox or PasswordBox or RichEditBox or AutoSuggestBox or ComboBox or MenuFlyoutItemBase)
                return true;
        return false;
    }

    public void HandlePlaybackKey(KeyRoutedEventArgs args)
    {
        // The first argument is false while Idle or Error, when there is no media to act on.
        if (args.Handled || !PlaybackKeyPolicy.Allows(state != PlaybackState.Idle && state != PlaybackState.Error,
                HasKeyboardInputContext(XamlRoot, args.OriginalSource), openFlyouts != 0)) return;

        // Modifiers come from the thread's live key state, not from the event arguments.
        var modifiers = VirtualKeyModifiers.None;
        if (Down(VirtualKey.Control)) modifiers |= VirtualKeyModifiers.Control;
        if (Down(VirtualKey.Shift)) modifiers |= VirtualKeyModifiers.Shift;
        if (Down(VirtualKey.Menu)) modifiers |= VirtualKeyModifiers.Menu;
        // A key counts only if it is bound and its command is available now. If not, it is left
        // unhandled so other handlers can use it.
        if (KeyBindings.TryGetValue(new(args.Key, modifiers), out var command) && command switch
            {
                PlayerCommand.PreviousEpisode => HasPreviousEpisode && Actions.PreviousEpisode is not null,
                PlayerCommand.NextEpisode => HasNextEpisode && Actions.NextEpisode is not null,
                PlayerCommand.ToggleMiniPlayer => Actions.ToggleMiniPlayer is not null,
                PlayerCommand.ToggleAlwaysOnTop => Actions.ToggleAlwaysOnTop is not null,
                PlayerCommand.SkipSegment => segmentKey is not null && Actions.SkipSegment is not null,
                PlayerCommand.OpenFile => Actions.OpenFile is not null,
                PlayerCommand.OpenSubtitle => Actions.OpenSubtitle is not null,
                _ => true
            })
        {
            args.Handled = true;
            // WasKeyDown is true on auto-repeat; only seeking and volume repeat, and other
            // commands run once per press.
            if (!args.KeyStatus.WasKeyDown ||
                command is PlayerCommand.SeekBack or PlayerCommand.SeekForward or PlayerCommand.Quieter or PlayerCommand.Louder)
            {
                Execute(command);
            }
        }
    }

    private static bool Down(VirtualKey key) =>
        InputKeyboardSource.GetKeyStateForCurrentThread(key).HasFlag(CoreVirtualKeyStates.Down);

    private Button Control(StackPanel group, string key, string glyph, Action? action = null, Func<UIElement>? panel = null)
    {
        // Tag holds the localization key that RefreshLanguage reads.
        var button = new Button
        {
            Tag = key,
            Content = Icon(glyph),
            MinWidth = 34,
            Height = 34,
            Padding = new(7, 4, 7, 4),
            CornerRadius = new(8),
            BorderThickness = new(0)
        };
        localizedButtons.Add(button);
        if (action is not null) button.Click += (_, _) => action();
        if (panel is not null)
        {
            var flyout = new Flyout();
            // The panel is built anew on each opening, so it reflects the current settings; the
            // count keeps the HUD up while it is open.
            flyout.Opening += (_, _) => { openFlyouts++; flyout.Content = panel(); };
            flyout.Closed += (_, _) => { openFlyouts--; Reveal(); };
            button.Flyout = flyout;
            // The subtitles flyout is kept so ShowOnlineSubtitles can close it before handing off.
            if (key == "Subtitles") subtitlesFlyout = flyout;
        }
        group.Children.Add(button);
        return button;
    }

    internal void ShowOnlineSubtitles()
    {
        subtitlesFlyout?.Hide();
        Actions.OpenOnlineSubtitles?.Invoke();
    }

    internal static FontIcon Icon(string glyph)
    {
        return new()
        {
            Glyph = glyph,
            FontFamily = new("Segoe Fluent Icons"),
            FontSize = 15
        };
    }

    /// <summary>
    /// A missing localizer, or one that returns null, falls back to the built-in English text.
    /// </summary>
    internal string Text(string key) => Actions.Localize?.Invoke(key) ?? StageStrings.English(key);

    private void MediaReady(MediaInfo info) => OnUi(() =>
    {
        // A null duration is stored as 0, which SeekRelative treats as having no upper bound.
        duration = info.DurationMs ?? 0;
        Timeline.SetMedia(info);
        // Calling PositionChanged(0) resets the timeline and clock text for the new media.
        PositionChanged(0);
    });

    private void TracksReady(IReadOnlyList<TrackInfo> tracks) => OnUi(() => Tracks = tracks);

    private void MediaLoadStarted(ulong revision) => OnUi(() =>
    {
        preparingMedia = false;
        // Max keeps the higher bound set by PrepareForMediaLoad if this load reports an older
        // revision.
        minimumVisibleRevision = Math.Max(minimumVisibleRevision, revision);
        SetCurtain(true, true);
    });

    private void OnFirstFramePresented(ulong revision) => OnUi(() =>
    {
        // The curtain lifts only once preparing has ended, and only for a frame of the player's
        // current revision at or above the bound. Frames from earlier loads are ignored.
        if (!preparingMedia && revision >= minimumVisibleRevision && revision == Player.MediaRevision)
            SetCurtain(false, false);
    });

    private void MediaFailed(Exception error) => OnUi(() =>
    {
        // The load is abandoned only if the player actually reports Error.
        if (Player.Position.State == PlaybackState.Error) AbortMediaLoad();
    });

    private void SetCurtain(bool covered, bool loading)
    {
        // covered hides the video; loading shows the spinner, which can also run without the
        // curtain, for example while buffering.
        videoCurtain.Visibility = covered ? Visibility.Visible : Visibility.Collapsed;
        buffering.IsActive = loading;
        buffering.Visibility = loading ? Visibility.Visible : Visibility.Collapsed;
        // The divider hides whenever the curtain covers the video.
        UpdateCompareDivider();
    }

    private void StateChanged(PlaybackState next) => OnUi(() =>
    {
        state = next;
        UpdateMiniLanguage();
        ((FontIcon)play.Content).Glyph = IsPlaying ? "\uE769" : "\uE768";
        var label = Text(IsPlaying ? "Pause" : "Play");
        ToolTipService.SetToolTip(play, label);
        AutomationProperties.SetName(play, label);
        // Loading covers the video with the spinner, Idle covers it with the spinner only while
        // preparing, and Error abandons the load. Any other state keeps the curtain as it is and
        // shows the spinner while covered or buffering.
        if (next == PlaybackState.Loading) SetCurtain(true, true);
        else if (next == PlaybackState.Idle) SetCurtain(true, preparingMedia);
        else if (next == PlaybackState.Error) AbortMediaLoad();
        else SetCurtain(IsVideoObscured, IsVideoObscured || next == PlaybackState.Buffering);
        // Idle and Loading drop the old media's tracks, duration and timeline.
        if (next is PlaybackState.Idle or PlaybackState.Loading)
        {
            Tracks = Array.Empty<TrackInfo>();
            duration = 0;
            Timeline.SetMedia(null);
        }
        Reveal();
    });

    private void PositionChanged(long ms) => OnUi(() =>
    {
        Timeline.SetPosition(ms);
        clock.Text = TimelineScrubber.FormatTime(ms) + " / " + TimelineScrubber.FormatTime(duration);
        if (StatisticsVisible) stats.Update(Player.Stats, Text);
    });

    private void OnCustomShaderFailed(CustomShaderFailure failure) => OnUi(() => CustomShaderFailed?.Invoke(failure));

    private void OnUi(Action work)
    {
        // Player events may come from other threads; queued work checks disposed again because
        // Dispose may run before it executes.
        if (disposed) return;
        if (DispatcherQueue.HasThreadAccess) work();
        else DispatcherQueue.TryEnqueue(() => { if (!disposed) work(); });
    }

    private void Reveal()
    {
        hudFade?.Stop();
        hudFade = null;
        hud.Opacity = 1;
        bool wasHidden = !hud.IsHitTestVisible;
        hud.IsHitTestVisible = true;
        // HudVisibilityChanged(true) is raised only when the HUD goes from hidden to shown.
        if (wasHidden) HudVisibilityChanged?.Invoke(true);
        idle.Stop();
        // The idle timer restarts only while playing, so a paused HUD stays visible.
        if (state == PlaybackState.Playing) idle.Start();
    }

    private void Dragged(object sender, ManipulationDeltaRoutedEventArgs args)
    {
        // Only the Minimal skin's floating HUD can be dragged.
        if (Skin != VPlayerSkin.Minimal) return;
        placement.X += args.Delta.Translation.X;
        placement.Y += args.Delta.Translation.Y;
        ClampPlacement();
    }

    private void ClampPlacement()
    {
        // Example: on a stage 1200 wide with an 874 wide HUD, X stays within ±163. If the stage is
        // 700 tall and the HUD 120, Y ranges from −556 up to 0, the docked bottom position.
        var horizontal = Math.Max(0, (ActualWidth - hud.ActualWidth) / 2);
        placement.X = Math.Clamp(placement.X, -horizontal, horizontal);
        placement.Y = Math.Clamp(placement.Y, -Math.Max(0, ActualHeight - hud.ActualHeight - 24), 0);
    }

    private void ApplySkin()
    {
        // An explicit Theme takes precedence; Default falls back to the element's ActualTheme.
        var tokens = SkinTokens.For(Skin, Theme == ElementTheme.Default ? ActualTheme : Theme);
        hud.HorizontalAlignment = Skin == VPlayerSkin.Minimal ? HorizontalAlignment.Center : HorizontalAlignment.Stretch;
        hud.MaxWidth = Skin == VPlayerSkin.Minimal ? 874 : double.PositiveInfinity;
        hud.CornerRadius = new(tokens.CornerRadius);
        hud.Margin = new(tokens.Margin);
        var spacing = Skin == VPlayerSkin.Minimal ? 4.0 : 8;
        playbackControls.Spacing = optionsControls.Spacing = controls.ColumnSpacing = spacing;
        FitTransport();
        hud.Shadow = Skin == VPlayerSkin.Minimal ? new ThemeShadow() : null;
        hud.Translation = new(0, 0, Skin == VPlayerSkin.Minimal ? 20 : 0);
        hud.Padding = Skin == VPlayerSkin.Minimal ? new(14, 1, 14, 11) : new(23, 32, 23, 14);
        hud.BorderThickness = Skin == VPlayerSkin.Minimal ? new(1) : new(0);
        // The border is the text colour at alpha 63, so it follows the theme.
        hud.BorderBrush = new SolidColorBrush(Color.FromArgb(63, tokens.Text.R, tokens.Text.G, tokens.Text.B));
        var surface = new SolidColorBrush(tokens.Surface);
        // The Cinema skin fades from transparent at the top to the opaque surface at 84% height.
        hud.Background = Skin == VPlayerSkin.Cinema
            ? new LinearGradientBrush { StartPoint = new(0, 0), EndPoint = new(0, 1),
                GradientStops = { new() { Offset = 0, Color = Color.FromArgb(0, tokens.Surface.R, tokens.Surface.G, tokens.Surface.B) },
                    new() { Offset = .84, Color = tokens.Surface }, new() { Offset = 1, Color = tokens.Surface } }
            }
            : surface;
        var foreground = new SolidColorBrush(tokens.Text);
        clock.Foreground = grip.Background = foreground;
        // Each button's icon is recoloured, the mini-player buttons included.
        foreach (var button in localizedButtons) ((FontIcon)button.Content).Foreground = foreground;
        Timeline.SetAppearance(tokens);
        segmentButton.Background = surface;
        segmentButton.Foreground = foreground;
        osdPill.Background = surface;
        osdText.Foreground = new SolidColorBrush(tokens.Text);
        stats.ApplyTheme(tokens);
        ApplyMiniSkin(tokens);
        drag.Visibility = Skin == VPlayerSkin.Minimal ? Visibility.Visible : Visibility.Collapsed;
        // RefreshLanguage runs last so labels match the current play and mute state.
        RefreshLanguage();
    }

    private void FitTransport()
    {
        // In the Cinema skin the controls row is at least as wide as the transport.
        controls.MinWidth = Skin == VPlayerSkin.Minimal ? 0 : transport.ActualWidth;
    }

    public void Dispose()
    {
        // A second call does nothing.
        if (disposed) return;
        disposed = true;
        // Unsubscribing first, and the disposed flag, stop queued player callbacks from touching a
        // torn-down stage.
        Player.MediaInfoReady -= MediaReady;
        Player.TracksChanged -= TracksReady;
        Player.StateChanged -= StateChanged;
        Player.PositionChanged -= PositionChanged;
        Player.MediaLoadStarted -= MediaLoadStarted;
        Player.FirstFramePresented -= OnFirstFramePresented;
        Player.PlaybackFailed -= MediaFailed;
        Player.CustomShaderFailed -= OnCustomShaderFailed;
        compareDivider.ReleasePointerCaptures();
        idle.Stop();
        notice.Stop();
        singleClick.Stop();
        hudFade?.Stop();
        Timeline.Dispose();
        // The surface is disposed before the view it was built with, the reverse of the order they
        // were created in.
        surface.Dispose();
        view.Dispose();
    }
}
