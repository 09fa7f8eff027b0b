/*
 * Bundles the optional callbacks a player stage can call, supplies English fallback text for stage
 * string keys, and hosts a native swap chain inside a XAML SwapChainPanel. SwapChainView turns the
 * panel's layout size and composition scale into pixel metrics. Panel size, scale and window
 * presenter or size changes all go through one 48 ms one-shot timer, and MetricsChanged is raised
 * only when the measured metrics differ from the last published value. Window moves and resizes
 * re-query the nearest display and raise DisplayChanged when it differs, while every scale change
 * raises it unconditionally. Dispose detaches every handler the constructor attached.
 */
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Runtime.InteropServices;
using VPlayer.Core;
using WinRT;

namespace VPlayer.UI.WinUI;

/// <summary>
/// Every callback defaults to null, so a caller supplies only the actions it supports. Positional
/// members go through the constructor, and the init-only properties below are set with object
/// initializers.
/// </summary>
public sealed record PlayerStageActions(
    Action? ToggleFullScreen = null,
    Action? ExitFullScreen = null,
    Action? Screenshot = null,
    Action? OpenSubtitle = null,
    Func<string, string>? Localize = null)
{
    /// <summary>
    /// Shared instance with every callback null, for stages that offer no actions.
    /// </summary>
    public static PlayerStageActions None { get; } = new();

    public Action? OpenFile { get; init; }
    public Action? OpenSettings { get; init; }
    public Action? OpenOnlineSubtitles { get; init; }
    public Func<UIElement>? SubtitleTranscript { get; init; }
    public Action? PreviousEpisode { get; init; }
    public Action? NextEpisode { get; init; }
    public Action? ToggleMiniPlayer { get; init; }
    public Action? ToggleAlwaysOnTop { get; init; }
    public Func<bool>? IsAlwaysOnTop { get; init; }
    public Action? SkipSegment { get; init; }
    public Action<bool>? BeginMiniGesture { get; init; }
    public Action? UpdateMiniGesture { get; init; }
    public Action? EndMiniGesture { get; init; }
    public Action? CloseMiniPlayer { get; init; }
    public Func<IReadOnlyList<CustomShaderSettings>, Task<IReadOnlyList<CustomShaderSettings>>>?
        ImportCustomShaders { get; init; }
}

internal static class StageStrings
{
    /// <summary>
    /// Maps a key to its English text, and any unknown key falls through the discard arm unchanged,
    /// so an unmapped key shows its own name instead of throwing. Some values are composite format
    /// strings with {0} or {1} placeholders that the caller must fill.
    /// </summary>
    internal static string English(string key) => key switch
    {
        "SwitchPlaybackSkin" => "Switch playback skin",
        "DialogueBoost" => "Dialogue boost",
        "Equalizer" => "10-band equalizer",
        "EqualizerPresets" => "Equalizer presets",
        "ResetEqualizer" => "Reset equalizer",
        "EqFlat" => "Flat",
        "EqDialogue" => "Dialogue",
        "EqCinema" => "Cinema",
        "EqMusic" => "Music",
        "EqNight" => "Night",
        "ToggleMiniPlayer" => "Mini player",
        "ToggleAlwaysOnTop" => "Always on top",
        "SkipIntro" => "Skip intro",
        "SkipCredits" => "Skip credits",
        "SeekBack" => "Back 5 seconds",
        "SeekForward" => "Forward 5 seconds",
        "FullScreen" => "Full screen",
        "Mute" => "Mute",
        "Unmute" => "Unmute",
        "AudioDelay" => "Audio delay (ms)",
        "NightMode" => "Night mode",
        "PrimarySubtitle" => "Primary subtitle",
        "SecondarySubtitle" => "Secondary subtitle",
        "OpenSubtitle" => "Open subtitle",
        "SubtitleDelay" => "Primary delay (ms)",
        "SecondaryDelay" => "Secondary delay (ms)",
        "SubtitleSize" => "Primary size",
        "SecondarySize" => "Secondary size",
        "SubtitlePosition" => "Primary position",
        "SecondaryPosition" => "Secondary position",
        "OverrideSubtitleStyle" => "Override ASS styles",
        "ToneMapping" => "Tone mapping",
        "ColorManagement" => "Color management",
        "AspectRatio" => "Aspect ratio",
        "MirrorHorizontal" => "Mirror horizontally",
        "MirrorVertical" => "Mirror vertically",
        "Quality" => "Rendering quality",
        "PowerSaving" => "Power saving",
        "HighQuality" => "High quality",
        "IccProfile" => "ICC profile",
        "Bt2390" => "BT.2390",
        "Ratio16x9" => "16:9",
        "Ratio4x3" => "4:3",
        "Ratio235" => "2.35:1",
        "PreviousEpisode" => "Previous episode",
        "NextEpisode" => "Next episode",
        "OpenFile" => "Open file",
        "VideoEnhancement" => "Video enhancement",
        "Upscaler" => "Super resolution",
        "UpscalerOff" => "Off",
        "UpscalerCinemaBalanced" => "Cinema balanced",
        "UpscalerCinemaUltra" => "Cinema ultra",
        "UpscalerAnimeBalanced" => "Anime clear",
        "UpscalerAnimeUltra" => "Anime ultra",
        "UpscalerOffHint" => "Standard scaling.",
        "UpscalerCinemaBalancedHint" => "For films and TV.",
        "UpscalerCinemaUltraHint" => "More detail for films and TV.",
        "UpscalerAnimeBalancedHint" => "For animation and line art.",
        "UpscalerAnimeUltraHint" => "More detail for animation.",
        "SharpenStrength" => "Detail sharpening (CAS)",
        "SharpenPercent" => "{0:0}%",
        "Deband" => "Debanding",
        "DebandAuto" => "Auto",
        "DebandOff" => "Off",
        "DebandLow" => "Low",
        "DebandMedium" => "Medium",
        "DebandHigh" => "High",
        "ChromaEnhance" => "Chroma enhancement",
        "ResetEnhancement" => "Reset enhancement",
        "ToggleCompareSplit" => "Split comparison",
        "CompareSplitHint" => "Drag to compare original and enhanced video",
        "CustomShaders" => "Custom GLSL shaders",
        "ImportCustomShaders" => "Import .glsl files",
        "CustomShaderCount" => "{0} of {1} shaders",
        "MoveShaderUp" => "Move {0} up",
        "MoveShaderDown" => "Move {0} down",
        "Clarity" => "Clarity",
        "OpenEnhancementControls" => "Enhancement controls…",
        "EnhancementActive" => "Active: {0}",
        "EnhancementInactive" => "No video enhancement active",
        "UpscalerNoScale" => "Upscaling skipped at source size",
        "UpscalerLowRatio" => "Upscaling ratio below shader minimum",
        "UpscalerGpuBudget" => "Upscaler reduced to fit GPU budget",
        "AnimeRestoreActive" => "Anime restoration",
        "AnimeRestoreHdr" => "Anime restoration skipped for HDR",
        "DebandActive" => "Debanding ({0})",
        "ChromaUnsupported" => "Chroma enhancement skipped for this format",
        "EnhancementUnavailable" => "Some enhancement shaders unavailable",
        _ => key,
    };
}

internal sealed class SwapChainView : ICompositionView, IDisposable
{
    private readonly SwapChainPanel panel;
    private readonly AppWindow window;
    private readonly Microsoft.UI.Dispatching.DispatcherQueueTimer resizeTimer;
    /// <summary>
    /// Last metrics passed on through MetricsChanged; PublishSize compares against it to suppress
    /// repeat notifications. The constructor seeds it from the panel's state at construction time.
    /// </summary>
    private SurfaceMetrics published;
    /// <summary>
    /// Display the window was last seen on, compared in WindowChanged to detect a move to another
    /// monitor.
    /// </summary>
    private Microsoft.UI.DisplayId monitor;
    /// <summary>
    /// While true, the resize timer is not started and PublishSize returns early, so size updates
    /// wait until the hold is released.
    /// </summary>
    private bool resizeHeld;
    internal nint Chain { get; private set; }

    public SwapChainView(Microsoft.UI.Xaml.Window host, SwapChainPanel panel)
    {
        this.panel = panel;
        window = host.AppWindow;
        WindowHandle = WinRT.Interop.WindowNative.GetWindowHandle(host);
        published = Metrics;
        monitor = CurrentMonitor();
        resizeTimer = panel.DispatcherQueue.CreateTimer();
        // Each change stops and restarts this one-shot timer, so a burst of resize events produces
        // a single publication about 48 ms after the last one.
        resizeTimer.Interval = TimeSpan.FromMilliseconds(48);
        resizeTimer.IsRepeating = false;
        resizeTimer.Tick += (_, _) => PublishSize();
        panel.SizeChanged += SizeChanged;
        panel.CompositionScaleChanged += ScaleChanged;
        panel.Loaded += Loaded;
        window.Changed += WindowChanged;
    }

    public nint WindowHandle { get; }

    public SurfaceMetrics Metrics
    {
        get
        {
            // Without a XamlRoot the raster scale falls back to 1, and a composition scale of zero
            // or less falls back to the raster scale.
            var raster = panel.XamlRoot?.RasterizationScale ?? 1;
            var scaleX = panel.CompositionScaleX > 0 ? panel.CompositionScaleX : raster;
            var scaleY = panel.CompositionScaleY > 0 ? panel.CompositionScaleY : raster;

            // In full screen, snap to the window size when the layout is within rounding error of it.
            if (window.Presenter.Kind is AppWindowPresenterKind.FullScreen)
            {
                // Example: a panel 1279.6 DIPs wide at scale 1.5 rounds to 1919 pixels, which is
                // within 2 of a 1920-pixel window, so the exact window size 1920 is returned.
                var layoutWidth = Math.Round(panel.ActualWidth * scaleX);
                var layoutHeight = Math.Round(panel.ActualHeight * scaleY);
                if (Math.Abs(layoutWidth - window.Size.Width) <= 2 &&
                    Math.Abs(layoutHeight - window.Size.Height) <= 2)
                {
                    // Only scaleX is reported as the scale; scaleY affects only the height.
                    return new SurfaceMetrics((uint)window.Size.Width, (uint)window.Size.Height, scaleX);
                }
            }

            // Max(1, ...) keeps each dimension at least one pixel, so a collapsed or zero-sized
            // panel never yields a zero width or height.
            return new SurfaceMetrics(
                (uint)Math.Max(1, Math.Round(panel.ActualWidth * scaleX)),
                (uint)Math.Max(1, Math.Round(panel.ActualHeight * scaleY)),
                scaleX);
        }
    }

    public event Action? MetricsChanged;
    public event Action? DisplayChanged;

    public void SetSwapChain(nint chain)
    {
        // Queries the panel's native COM interface through CsWinRT's As<T> and attaches the chain.
        // Chain is updated only after the call returns, so a throwing call leaves the previous
        // value.
        panel.As<ISwapChainPanelNative>().SetSwapChain(chain);
        Chain = chain;
    }

    /// <summary>
    /// Stop followed by Start resets the 48 ms countdown. During a hold the timer stays stopped,
    /// and pending changes are published only after HoldResize(false) calls back here.
    /// </summary>
    internal void CoalesceWindowResize()
    {
        resizeTimer.Stop();
        if (!resizeHeld)
        {
            resizeTimer.Start();
        }
    }

    internal void HoldResize(bool hold)
    {
        // Repeating the current value is ignored so it does not restart the timer.
        if (resizeHeld == hold)
        {
            return;
        }

        resizeHeld = hold;
        // Setting the hold stops any pending tick. Releasing it starts the timer, so a size change
        // made during the hold still gets published.
        CoalesceWindowResize();
    }

    private void PublishSize()
    {
        // Also guards the Loaded path, which calls here directly without going through the timer.
        if (resizeHeld)
        {
            return;
        }

        var size = Metrics;
        if (published == size)
        {
            return;
        }

        published = size;
        MetricsChanged?.Invoke();
    }

    /// <summary>
    /// The Nearest fallback resolves a display even when the window lies outside every display
    /// area.
    /// </summary>
    private Microsoft.UI.DisplayId CurrentMonitor() =>
        DisplayArea.GetFromWindowId(
            window.Id,
            DisplayAreaFallback.Nearest).DisplayId;
    private void SizeChanged(object sender, SizeChangedEventArgs args) => CoalesceWindowResize();
    /// <summary>
    /// On load the size is published at once, bypassing the debounce.
    /// </summary>
    private void Loaded(object sender, RoutedEventArgs args) => PublishSize();
    /// <summary>
    /// Unlike WindowChanged, this records the monitor and raises DisplayChanged without comparing
    /// against the previous display.
    /// </summary>
    private void ScaleChanged(SwapChainPanel sender, object args)
    {
        CoalesceWindowResize();
        monitor = CurrentMonitor();
        DisplayChanged?.Invoke();
    }

    private void WindowChanged(AppWindow sender, AppWindowChangedEventArgs args)
    {
        // A presenter switch such as entering full screen changes which branch Metrics takes, so
        // it also schedules a publish.
        if (args.DidPresenterChange || args.DidSizeChange)
        {
            CoalesceWindowResize();
        }

        // Only moves and resizes can put the window on another monitor, so any other change stops
        // here.
        if (!args.DidPositionChange && !args.DidSizeChange)
        {
            return;
        }

        var current = CurrentMonitor();
        if (monitor == current)
        {
            return;
        }

        monitor = current;
        DisplayChanged?.Invoke();
    }

    /// <summary>
    /// Stopping the timer first keeps a tick from firing after disposal. The swap chain attached to
    /// the panel is not cleared here.
    /// </summary>
    public void Dispose()
    {
        resizeTimer.Stop();
        panel.SizeChanged -= SizeChanged;
        panel.CompositionScaleChanged -= ScaleChanged;
        panel.Loaded -= Loaded;
        window.Changed -= WindowChanged;
    }

    /// <summary>
    /// COM interop declaration of the panel's native interface. The GUID identifies it to
    /// QueryInterface, and the IUnknown-based layout places SetSwapChain directly after the
    /// IUnknown methods.
    /// </summary>
    [ComImport]
    [Guid("63AAD0B8-7C24-40FF-85A8-640D944CC325")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    private interface ISwapChainPanelNative
    {
        void SetSwapChain(IntPtr swapChain);
    }
}
