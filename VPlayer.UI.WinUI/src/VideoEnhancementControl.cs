/*
 * Builds a panel of video enhancement controls: upscaler and deband pickers, sharpen and clarity
 * sliders, a chroma toggle and a reset button. It can use a settings-card layout or a compact
 * stacked one. Each user edit re-reads the current settings through `read`, changes one field with
 * a record `with` copy and hands the result to `apply`. `Refresh` pushes a settings value back
 * into the controls while the `refreshing` flag stops those programmatic changes from echoing back
 * through `apply`. When an activity source is supplied, a timer started on load polls it to update
 * a one-line status label.
 */
using System;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using VPlayer.Core;

namespace VPlayer.UI.WinUI;

internal sealed class VideoEnhancementControl : StackPanel
{
    /// <summary>
    /// Turns the keys passed throughout this class into display text for headers, items, hints and
    /// percent formats.
    /// </summary>
    private readonly Func<string, string> text;
    private readonly ComboBox upscaler, deband;
    private readonly Slider sharpen, clarity;
    private readonly ToggleSwitch chroma;
    /// <summary>
    /// Set only for the duration of `Refresh`; every change handler checks it so that loading
    /// values into the controls does not call `apply`.
    /// </summary>
    private bool refreshing;
    private readonly TextBlock hint = new() { FontSize = 12, TextWrapping = TextWrapping.Wrap };
    private readonly TextBlock strength = new();
    private readonly TextBlock clarityStrength = new();

    internal VideoEnhancementControl(Func<VideoRenderSettings> read, Action<VideoRenderSettings> apply, Func<string, string> text, bool settingsLayout = false, Func<EnhancementActivity>? getActivity = null)
    {
        this.text = text;
        Spacing = 8;
        upscaler = Choices<UpscalerPreset>("Upscaler", "Upscaler");
        deband = Choices<DebandMode>("Deband", "Deband");
        sharpen = new Slider { Tag = "SharpenStrength", Minimum = 0, Maximum = 100, StepFrequency = 1 };
        AutomationProperties.SetName(sharpen, text("SharpenStrength"));
        clarity = new Slider { Tag = "ClarityStrength", Minimum = 0, Maximum = 100, StepFrequency = 1 };
        AutomationProperties.SetName(clarity, text("Clarity"));
        // Places the sharpen label in a stretching first column and the `strength` readout in an
        // auto-sized right column; it is only added in the compact layout.
        var item = new Grid();
        item.ColumnDefinitions.Add(new());
        item.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
        chroma = settingsLayout ? SettingsCard.Toggle(text("ChromaEnhance"), "ChromaEnhance") : new() { Tag = "ChromaEnhance", Header = text("ChromaEnhance") };
        var reset = new Button { Tag = "ResetEnhancement", Content = text("ResetEnhancement") };
        // In the settings layout, each card row shows the label, so the combo headers are cleared
        // and the names are kept for accessibility through automation properties instead.
        if (settingsLayout)
        {
            foreach (var choice in new[] { (upscaler, "Upscaler"), (deband, "Deband") })
            {
                AutomationProperties.SetName(choice.Item1, text(choice.Item2));
                choice.Item1.Header = null;
                choice.Item1.MinWidth = SettingsCard.ChoiceWidth;
            }
            SettingsCard.UseStyle(hint, "VPlayerSettingsSecondaryStyle");
            var sharpenCard = StrengthCard(sharpen, strength);
            var clarityCard = StrengthCard(clarity, clarityStrength);
            Children.Add(SettingsCard.Row(text("Upscaler"), "\uE8B9", upscaler, hint));
            Children.Add(SettingsCard.Row(text("SharpenStrength"), "\uE9CA", sharpenCard, null));
            Children.Add(SettingsCard.Row(text("Clarity"), "\uE81E", clarityCard, null));
            Children.Add(SettingsCard.Row(text("Deband"), "\uE91B", deband, null));
            Children.Add(SettingsCard.Row(text("ChromaEnhance"), "\uE790", chroma, null));
            reset.HorizontalAlignment = HorizontalAlignment.Right;
            Children.Add(reset);
        }
        else
        {
            item.Children.Add(new TextBlock { Text = text("SharpenStrength") });
            Grid.SetColumn(strength, 1); item.Children.Add(strength);
            Children.Add(new TextBlock { Text = text("VideoEnhancement"), FontWeight = FontWeights.SemiBold });
            Children.Add(upscaler); Children.Add(hint); Children.Add(item); Children.Add(sharpen);
            Children.Add(new Grid { ColumnDefinitions = { new ColumnDefinition(), new ColumnDefinition { Width = GridLength.Auto } }, Children = { new TextBlock { Text = text("Clarity") }, clarityStrength } });
            Grid.SetColumn(clarityStrength, 1); Children.Add(clarity); Children.Add(deband); Children.Add(chroma); Children.Add(reset);
        }
        // Without `getActivity`, no status label or timer is created.
        if (getActivity is not null)
        {
            var status = SettingsCard.Secondary("");
            status.Tag = "EnhancementStatus";
            status.TextWrapping = TextWrapping.NoWrap;
            status.TextTrimming = TextTrimming.CharacterEllipsis;
            Children.Add(status);
            void refresh()
            {
                var value = EnhancementStatusText.Format(getActivity(), text);
                // Writing only on change avoids resetting the text and tooltip four times a second
                // when nothing differs.
                if (status.Text != value)
                {
                    status.Text = value;
                    ToolTipService.SetToolTip(status, value);
                }
            }
            var refreshStatus = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(250) };
            refreshStatus.Tick += (_, _) => refresh();
            // Calling `refresh` immediately on load fills the label without waiting for the first
            // 250 ms tick; stopping on unload stops polling while the control is not shown.
            Loaded += (_, _) => { refresh(); refreshStatus.Start(); };
            Unloaded += (_, _) => refreshStatus.Stop();
        }
        // Runs before the handlers are attached, so the initial values never reach `apply`.
        Refresh(read());
        upscaler.SelectionChanged += (_, _) => { if (!refreshing && upscaler.SelectedItem is ComboBoxItem { Tag: UpscalerPreset value }) { hint.Text = text($"Upscaler{value}Hint"); apply(read() with { UpscalerPreset = value }); } };
        deband.SelectionChanged += (_, _) => { if (!refreshing && deband.SelectedItem is ComboBoxItem { Tag: DebandMode value }) apply(read() with { DebandMode = value }); };
        // The slider shows 0–100 while the stored strength is 0–1: a slider value of 42 is stored
        // as 0.42f.
        sharpen.ValueChanged += (_, args) => { if (refreshing) return; strength.Text = string.Format(text("SharpenPercent"), args.NewValue); apply(read() with { SharpenStrength = (float)(args.NewValue / 100) }); };
        clarity.ValueChanged += (_, args) => { if (refreshing) return; clarityStrength.Text = string.Format(text("SharpenPercent"), args.NewValue); apply(read() with { ClarityStrength = (float)(args.NewValue / 100) }); };
        chroma.Toggled += (_, _) => { if (!refreshing) apply(read() with { ChromaEnhance = chroma.IsOn }); };
        // `Refresh` runs with `refreshing` set, so updating the five controls does not trigger
        // five more `apply` calls on top of this one.
        reset.Click += (_, _) => { var value = Reset(read()); apply(value); Refresh(value); };
    }

    /// <summary>
    /// Only the five enhancement fields change; every other field of the record is carried over
    /// from `value`.
    /// </summary>
    internal static VideoRenderSettings Reset(VideoRenderSettings value) => value with { UpscalerPreset = UpscalerPreset.Off, SharpenStrength = 0, ClarityStrength = 0, DebandMode = DebandMode.Off, ChromaEnhance = false };

    private static Grid StrengthCard(Slider slider, TextBlock numeric)
    {
        slider.Width = 126;
        numeric.FontFamily = new FontFamily("Consolas");
        numeric.HorizontalAlignment = HorizontalAlignment.Center;
        numeric.VerticalAlignment = VerticalAlignment.Center;
        var badge = new Border { Child = numeric, MinWidth = 56, Padding = new(4, 3, 4, 3) };
        SettingsCard.UseStyle(badge, "VPlayerSettingsBadgeStyle");
        var grid = new Grid { ColumnSpacing = 8 };
        grid.ColumnDefinitions.Add(new());
        grid.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
        Grid.SetColumn(badge, 1);
        grid.Children.Add(slider);
        grid.Children.Add(badge);
        return grid;
    }

    /// <summary>
    /// The `label` serves as both the Tag and the header key, and each item's Tag holds its enum
    /// value, so the selection handlers can pattern-match the value directly.
    /// </summary>
    private ComboBox Choices<T>(string label, string prefix) where T : struct, Enum
    {
        var choices = new ComboBox { Tag = label, Header = text(label), HorizontalAlignment = HorizontalAlignment.Stretch };
        foreach (T value in Enum.GetValues<T>()) choices.Items.Add(new ComboBoxItem { Content = text($"{prefix}{value}"), Tag = value });
        return choices;
    }

    internal void Refresh(VideoRenderSettings value)
    {
        refreshing = true;
        // The enum's integer value is used as the item index, and items were added in
        // `Enum.GetValues` order, so the two line up when the values run 0, 1, 2… Undefined values
        // fall back to the first item.
        upscaler.SelectedIndex = Enum.IsDefined(value.UpscalerPreset) ? (int)value.UpscalerPreset : 0;
        // The hint is taken from the index just chosen, so an undefined preset gets the first
        // preset's hint.
        hint.Text = text($"Upscaler{(UpscalerPreset)upscaler.SelectedIndex}Hint");
        deband.SelectedIndex = Enum.IsDefined(value.DebandMode) ? (int)value.DebandMode : 0;
        // Non-finite strengths become 0, and other values are clamped to 0–1 before scaling: 1.7
        // becomes 100, and 0.423 becomes 42.3, which rounds to 42.
        sharpen.Value = float.IsFinite(value.SharpenStrength) ? Math.Round(Math.Clamp(value.SharpenStrength, 0, 1) * 100) : 0;
        strength.Text = string.Format(text("SharpenPercent"), sharpen.Value);
        clarity.Value = float.IsFinite(value.ClarityStrength) ? Math.Round(Math.Clamp(value.ClarityStrength, 0, 1) * 100) : 0;
        // Clarity reuses the `SharpenPercent` format for its readout.
        clarityStrength.Text = string.Format(text("SharpenPercent"), clarity.Value);
        chroma.IsOn = value.ChromaEnhance;
        refreshing = false;
    }
}
