/*
 * Builds a WinUI panel that edits AudioEqualizerSettings and reports each edit as a new settings
 * value. The constructor seeds every control from the normalized input and wires all of their
 * change handlers to Changed, which reads the controls back. Reset writes to several controls at
 * once and relies on the resetting flag so that listeners see those writes as one event.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using VPlayer.Core;

namespace VPlayer.UI.WinUI;

/// <summary>
/// The equalizer switch, one vertical slider per band, dialogue boost and reset. Every change
/// raises SettingsChanged with the whole normalized settings.
/// </summary>
internal sealed class AudioEqualizerControl : StackPanel
{
    private readonly ToggleSwitch enabled, dialogue;
    /// <summary>
    /// Sized by BandCount, so the constructor builds exactly one slider and one grid column per
    /// band.
    /// </summary>
    private readonly Slider[] bands = new Slider[AudioEqualizerSettings.BandCount];
    /// <summary>
    /// Set while Reset writes to the controls, so the change handlers raise one event, not one a
    /// control.
    /// </summary>
    private bool resetting;

    public event Action<AudioEqualizerSettings>? SettingsChanged;

    internal AudioEqualizerControl(AudioEqualizerSettings settings, Func<string, string> text)
    {
        // Indexing BandsDb below with the non-null assertion expects the normalized settings to
        // hold one gain per band.
        var current = settings.Normalized();
        Spacing = 8;
        enabled = new ToggleSwitch { Header = text("Equalizer"), IsOn = current.Enabled };
        enabled.Toggled += (_, _) => Changed();
        Children.Add(enabled);
        var sliders = new Grid { ColumnSpacing = 4, Height = 120 };
        for (var i = 0; i < bands.Length; i++)
        {
            sliders.ColumnDefinitions.Add(new());
            // The range is symmetric around 0 dB and moves in 0.5 dB steps.
            bands[i] = new Slider
            {
                Orientation = Orientation.Vertical,
                Minimum = -AudioEqualizerSettings.MaxGainDb,
                Maximum = AudioEqualizerSettings.MaxGainDb,
                StepFrequency = .5,
                Value = current.BandsDb![i]
            };
            AutomationProperties.SetName(bands[i], $"{text("Equalizer")} {i + 1}");
            bands[i].ValueChanged += (_, _) => Changed();
            Grid.SetColumn(bands[i], i);
            sliders.Children.Add(bands[i]);
        }
        Children.Add(sliders);
        dialogue = new ToggleSwitch { Header = text("DialogueBoost"), IsOn = current.DialogueBoost };
        dialogue.Toggled += (_, _) => Changed();
        Children.Add(dialogue);
        var reset = new Button { Content = text("ResetEqualizer") };
        reset.Click += (_, _) => Reset();
        Children.Add(reset);
    }

    private void Reset()
    {
        resetting = true;
        // Only the bands and dialogue boost are reset; the Enabled switch keeps its state.
        foreach (var band in bands) band.Value = 0;
        dialogue.IsOn = false;
        // Cleared before the call below, otherwise Changed would return early and the reset would
        // raise no event.
        resetting = false;
        Changed();
    }

    private void Changed()
    {
        if (resetting) return;
        // Each slider value is cast from double to float, and the result is normalized again
        // before listeners see it.
        SettingsChanged?.Invoke(new AudioEqualizerSettings(enabled.IsOn, Array.ConvertAll(bands, band => (float)band.Value), dialogue.IsOn).Normalized());
    }
}
