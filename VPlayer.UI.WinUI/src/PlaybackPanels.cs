/*
 * Builds four playback panels from a small set of shared control factories, each returning a
 * vertical StackPanel, usually wrapped in a height-capped ScrollViewer. Tracks, Select, Slider and
 * Toggle each create one control, set its starting state from the stage, and only then subscribe a
 * callback, so building a panel reports no changes. The callbacks read the stage's current record
 * when the event fires rather than when the panel is built, so each edit starts from whatever
 * record the stage holds at that moment. The class keeps no state of its own beyond the stage
 * reference, and every builder call creates new controls.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using VPlayer.Core;

namespace VPlayer.UI.WinUI;

/// <summary>
/// Builds the audio, subtitle, speed and video panels. Every control writes its change back
/// through the stage, usually by replacing one field of the current settings record with `with`.
/// </summary>
internal sealed class PlaybackPanels(VPlayerStage stage)
{
    /// <summary>
    /// Shared layout for every panel: 9 effective pixels between controls and a 250 minimum width
    /// so sliders and combo boxes keep a usable size.
    /// </summary>
    private static StackPanel Panel() => new() { Spacing = 9, MinWidth = 250 };

    internal UIElement Audio()
    {
        var panel = Panel();
        // Audio tracks get no Off entry, so the list always sends a real track id to SelectTrack.
        panel.Children.Add(Tracks(TrackKind.Audio, false, track => stage.Player.SelectTrack(TrackKind.Audio, track)));
        // Delay runs from −2000 to 2000 in steps of 25, and the cast to long drops any fraction
        // the slider reports.
        panel.Children.Add(Slider("AudioDelay", -2000, 2000, 25, stage.Audio.DelayMs, value => stage.SetAudio(stage.Audio with { DelayMs = (long)value })));
        var night = new ToggleSwitch { Header = stage.Text("NightMode"), IsOn = stage.Audio.DrcEnabled };
        // Both night.IsOn and stage.Audio are read when the toggle fires, not when the panel is
        // built.
        night.Toggled += (_, _) => stage.SetAudio(stage.Audio with { DrcEnabled = night.IsOn });
        panel.Children.Add(night);
        var equalizer = new AudioEqualizerControl(stage.Equalizer, stage.Text);
        // The equalizer reports its own settings object, so the stage's setter is subscribed
        // directly with no `with` copy here.
        equalizer.SettingsChanged += stage.SetEqualizer;
        panel.Children.Add(equalizer);
        return new ScrollViewer { Content = panel, MaxHeight = 480, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
    }

    internal UIElement Subtitles()
    {
        var panel = Panel();
        panel.Children.Add(new TextBlock { Text = stage.Text("PrimarySubtitle") });
        // The primary list starts with an Off item that has no Tag, so choosing it passes null to
        // SelectSubtitle.
        panel.Children.Add(Tracks(TrackKind.Subtitle, true, stage.Player.SelectSubtitle));
        panel.Children.Add(new TextBlock { Text = stage.Text("SecondarySubtitle") });
        // With explicitSelection, the starting item is matched against SecondarySubtitleId instead
        // of each track's own Selected flag.
        panel.Children.Add(Tracks(TrackKind.Subtitle, true, stage.Player.SelectSecondarySubtitle, stage.Player.SecondarySubtitleId, explicitSelection: true));
        // Optional host actions: each button or expander is added only when its delegate is
        // present.
        if (stage.Actions.OpenSubtitle is { } open)
        {
            var button = new Button { Content = stage.Text("OpenSubtitle") };
            button.Click += (_, _) => open();
            panel.Children.Add(button);
        }
        if (stage.Actions.OpenOnlineSubtitles is not null)
        {
            var button = new Button { Content = stage.Text("OnlineSubtitles") };
            // The delegate is only checked for presence; the click goes through the stage rather
            // than invoking it directly.
            button.Click += (_, _) => stage.ShowOnlineSubtitles();
            panel.Children.Add(button);
        }
        if (stage.Actions.SubtitleTranscript is { } transcript)
        {
            var dialogue = new Expander { Header = stage.Text("Dialogue") };
            // The transcript is built on first expand and dropped on collapse, so every reopen
            // calls transcript() again for fresh content.
            dialogue.Expanding += (_, _) =>
            {
                if (dialogue.Content is null) dialogue.Content = transcript();
            };
            dialogue.Collapsed += (_, _) => dialogue.Content = null;
            panel.Children.Add(dialogue);
        }
        // Subtitle delays allow ±5000 in steps of 100, wider and coarser than the audio delay.
        panel.Children.Add(Slider("SubtitleDelay", -5000, 5000, 100, stage.Subtitles.DelayMs, value => stage.SetSubtitles(stage.Subtitles with { DelayMs = (long)value })));
        panel.Children.Add(Slider("SecondaryDelay", -5000, 5000, 100, stage.Subtitles.SecondaryDelayMs, value => stage.SetSubtitles(stage.Subtitles with { SecondaryDelayMs = (long)value })));
        // Scale sliders run from 0.25 to 3 in 0.05 steps; the double is narrowed to float for the
        // settings record.
        panel.Children.Add(Slider("SubtitleSize", 0.25, 3, 0.05, stage.Subtitles.Scale, value => stage.SetSubtitles(stage.Subtitles with { Scale = (float)value })));
        panel.Children.Add(Slider("SecondarySize", 0.25, 3, 0.05, stage.Subtitles.SecondaryScale, value => stage.SetSubtitles(stage.Subtitles with { SecondaryScale = (float)value })));
        // Position is kept between 0.05 and 0.95, so the slider cannot reach either extreme.
        panel.Children.Add(Slider("SubtitlePosition", 0.05, 0.95, 0.01, stage.Subtitles.VerticalPosition, value => stage.SetSubtitles(stage.Subtitles with { VerticalPosition = (float)value })));
        panel.Children.Add(Slider("SecondaryPosition", 0.05, 0.95, 0.01, stage.Subtitles.SecondaryVerticalPosition, value => stage.SetSubtitles(stage.Subtitles with { SecondaryVerticalPosition = (float)value })));
        panel.Children.Add(Toggle("OverrideSubtitleStyle", stage.Subtitles.OverrideAssStyle, value => stage.SetSubtitles(stage.Subtitles with { OverrideAssStyle = value })));
        return new ScrollViewer { Content = panel, MaxHeight = 440 };
    }

    internal UIElement Speed()
    {
        // Preset speeds: the combo box shows a selection only when stage.Speed equals one exactly,
        // so a slider value such as 1.35 leaves it blank.
        var values = new[] { .25, .5, .75, 1, 1.25, 1.5, 2, 2.5, 3, 4 };
        // The "0.##" format trims trailing zeros: 1.25 shows as "1.25×", 2 as "2×".
        var selector = Select("Speed", values, stage.Speed, stage.SetSpeed, speed => $"{speed:0.##}×");
        var panel = Panel();
        panel.Children.Add(selector);
        // The selector and slider both call SetSpeed but neither updates the other here.
        panel.Children.Add(Slider("Speed", .25, 4, .05, stage.Speed, stage.SetSpeed));
        return panel;
    }

    internal UIElement Video()
    {
        var panel = Panel();
        panel.Children.Add(Tracks(TrackKind.Video, false, SelectVideoTrack));
        // With no label function, Select uses each enum member's name as the text key for its
        // caption.
        panel.Children.Add(Select("Quality", Enum.GetValues<QualityPreset>(), stage.Video.Quality, SetQuality));
        panel.Children.Add(Select("ToneMapping", Enum.GetValues<ToneMappingMode>(), stage.Video.ToneMapping, SetToneMapping));
        panel.Children.Add(Select("ColorManagement", Enum.GetValues<ColorManagementMode>(), stage.Video.ColorManagement, SetColorManagement));
        panel.Children.Add(Select("AspectRatio", Enum.GetValues<AspectMode>(), stage.Video.Aspect, SetAspect));
        // Rotation is limited to quarter turns; a stored angle outside these four leaves nothing
        // selected.
        panel.Children.Add(Select("Rotation", new[] { 0, 90, 180, 270 }, stage.Video.RotationDegrees, SetRotation));
        panel.Children.Add(Toggle("MirrorHorizontal", stage.Video.MirrorHorizontal, SetMirrorHorizontal));
        panel.Children.Add(Toggle("MirrorVertical", stage.Video.MirrorVertical, SetMirrorVertical));
        panel.Children.Add(Toggle("Deinterlace", stage.Video.Deinterlace, SetDeinterlace));
        // Picture adjustments run from −100 to 100 around the neutral 0 of VideoRenderSettings.
        panel.Children.Add(Slider("Brightness", -100, 100, 1, stage.Video.Brightness, SetBrightness));
        panel.Children.Add(Slider("Contrast", -100, 100, 1, stage.Video.Contrast, SetContrast));
        panel.Children.Add(Slider("Saturation", -100, 100, 1, stage.Video.Saturation, SetSaturation));
        panel.Children.Add(Slider("Gamma", -100, 100, 1, stage.Video.Gamma, SetGamma));
        panel.Children.Add(Slider("Hue", -100, 100, 1, stage.Video.Hue, SetHue));
        // Getters rather than values are passed so the control can read current settings and live
        // enhancement activity whenever it needs them.
        panel.Children.Add(new VideoEnhancementControl(CurrentVideoSettings, stage.SetVideo, stage.Text, getActivity: CurrentEnhancement));
        // The toggle is on when a comparison split exists, and changes go through a dedicated
        // stage method instead of a `with` copy.
        panel.Children.Add(Toggle("ToggleCompareSplit", stage.Video.CompareSplit is not null, SetComparisonEnabled));
        if (stage.Actions.ImportCustomShaders is { } import)
            panel.Children.Add(new CustomShaderControl(CurrentShaders, import!, stage.SetCustomShaders, stage.Text));
        return new ScrollViewer { Content = panel, MaxHeight = 480, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
    }

    /// <summary>
    /// Lists the stage's tracks of one kind, optionally headed by an Off item with no Tag; change
    /// receives the chosen track id, or null for Off.
    /// </summary>
    private ComboBox Tracks(TrackKind kind, bool off, Action<long?> change, long? selected = null, bool explicitSelection = false)
    {
        var result = new ComboBox
        {
            HorizontalAlignment = HorizontalAlignment.Stretch
        };
        if (off) result.Items.Add(new ComboBoxItem { Content = stage.Text("Off") });
        foreach (var track in stage.Tracks.Where(track => track.Kind == kind))
        {
            // Empty parts are skipped: label "Commentary", language "en" and no codec give
            // "Commentary · en".
            var label = string.Join(" · ", new[] { track.Label, track.Language, track.Codec }.Where(value => !string.IsNullOrEmpty(value)));
            var item = new ComboBoxItem { Content = label, Tag = track.Id };
            result.Items.Add(item);
            // If several tracks match, the last one wins because each match overwrites
            // SelectedItem.
            if (explicitSelection ? selected == track.Id : track.Selected) result.SelectedItem = item;
        }
        // When nothing matched and an Off item exists, Off at index 0 becomes the shown choice.
        if (result.SelectedIndex < 0 && off) result.SelectedIndex = 0;
        // Subscribed after the initial selection so building the list does not call change.
        result.SelectionChanged += (_, _) => change((result.SelectedItem as ComboBoxItem)?.Tag as long?);
        return result;
    }

    private ComboBox Select<T>(string key, IEnumerable<T> values, T selected, Action<T> change, Func<T, string>? label = null)
    {
        var box = new ComboBox { Header = stage.Text(key), HorizontalAlignment = HorizontalAlignment.Stretch };
        foreach (var value in values)
        {
            // Tag keeps the raw value so the handler can hand it back typed.
            var item = new ComboBoxItem { Content = label is null ? stage.Text(value!.ToString()!) : label(value), Tag = value };
            box.Items.Add(item);
            if (EqualityComparer<T>.Default.Equals(value, selected)) box.SelectedItem = item;
        }
        // The `is T` pattern skips items whose Tag is missing or of another type instead of
        // passing them on.
        box.SelectionChanged += (_, _) => { if ((box.SelectedItem as ComboBoxItem)?.Tag is T value) change(value); };
        return box;
    }

    private Slider Slider(string key, double min, double max, double step, double initial, Action<double> change)
    {
        // Value is assigned after Minimum and Maximum so a start such as −2000 is not clamped to
        // the default 0–100 range first.
        var slider = new Slider { Header = stage.Text(key), Minimum = min, Maximum = max, StepFrequency = step, Value = initial };
        // Subscribed after Value is set, so creation does not report the initial value as a
        // change.
        slider.ValueChanged += (_, args) => change(args.NewValue);
        return slider;
    }

    private ToggleSwitch Toggle(string key, bool initial, Action<bool> change)
    {
        var toggle = new ToggleSwitch { Header = stage.Text(key), IsOn = initial };
        toggle.Toggled += (_, _) => change(toggle.IsOn);
        return toggle;
    }
    /// <summary>
    /// Video setters: each reads stage.Video at call time and replaces one field, so edits from
    /// separate controls do not undo each other.
    /// </summary>
    private void SelectVideoTrack(long? id) => stage.Player.SelectTrack(TrackKind.Video, id);
    private void SetQuality(QualityPreset v) => stage.SetVideo(stage.Video with { Quality = v });
    private VideoRenderSettings CurrentVideoSettings() => stage.Video;
    private EnhancementActivity CurrentEnhancement() => stage.Player.Stats.Enhancement;
    private void SetComparisonEnabled(bool value) => stage.SetComparisonEnabled(value);
    private IReadOnlyList<CustomShaderSettings> CurrentShaders() => stage.Video.CustomShaders;
    private void SetToneMapping(ToneMappingMode v) => stage.SetVideo(stage.Video with { ToneMapping = v });
    private void SetColorManagement(ColorManagementMode v) => stage.SetVideo(stage.Video with { ColorManagement = v });
    private void SetAspect(AspectMode v) => stage.SetVideo(stage.Video with { Aspect = v });
    private void SetRotation(int v) => stage.SetVideo(stage.Video with { RotationDegrees = v });
    private void SetMirrorHorizontal(bool v) => stage.SetVideo(stage.Video with { MirrorHorizontal = v });
    private void SetMirrorVertical(bool v) => stage.SetVideo(stage.Video with { MirrorVertical = v });
    private void SetDeinterlace(bool v) => stage.SetVideo(stage.Video with { Deinterlace = v });
    /// <summary>
    /// Picture sliders report doubles, which are narrowed to float for the record.
    /// </summary>
    private void SetBrightness(double v) => stage.SetVideo(stage.Video with { Brightness = (float)v });
    private void SetContrast(double v) => stage.SetVideo(stage.Video with { Contrast = (float)v });
    private void SetSaturation(double v) => stage.SetVideo(stage.Video with { Saturation = (float)v });
    private void SetGamma(double v) => stage.SetVideo(stage.Video with { Gamma = (float)v });
    private void SetHue(double v) => stage.SetVideo(stage.Video with { Hue = (float)v });
}
