/*
 * Builds a one-line status summary from an `EnhancementActivity`, using the `text` lookup for
 * every phrase. The active enhancements are joined into a single "active" phrase. That phrase
 * comes first, followed by each bypass or failure reason, all separated by " · ". A null activity
 * produces only the inactive text.
 */
using System;
using System.Collections.Generic;
using VPlayer.Core;

namespace VPlayer.UI.WinUI;

internal static class EnhancementStatusText
{
    internal static string Format(EnhancementActivity? value, Func<string, string> text)
    {
        if (value is null) return text("EnhancementInactive");
        var active = new List<string>();
        var bypassed = new List<string>();
        // The lookup key is built from the enum value's name, for example `Upscaler` followed by
        // the preset name.
        if (value.EffectiveUpscaler != UpscalerPreset.Off)
            active.Add(text($"Upscaler{value.EffectiveUpscaler}"));
        if (value.UpscalerBypassedNoScale) bypassed.Add(text("UpscalerNoScale"));
        if (value.UpscalerBypassedRatio) bypassed.Add(text("UpscalerLowRatio"));
        if (value.UpscalerDowngraded) bypassed.Add(text("UpscalerGpuBudget"));
        if (value.AnimeRestore) active.Add(text("AnimeRestoreActive"));
        if (value.AnimeRestoreBypassedHdr) bypassed.Add(text("AnimeRestoreHdr"));
        if (value.SharpenStrength > 0) active.Add(Strength("SharpenStrength", value.SharpenStrength, text));
        if (value.ClarityStrength > 0) active.Add(Strength("Clarity", value.ClarityStrength, text));
        if (value.DebandActive)
            active.Add(string.Format(text("DebandActive"), text($"Deband{value.DebandMode}")));
        if (value.ChromaActive) active.Add(text("ChromaEnhance"));
        if (value.ChromaBypassedFormat) bypassed.Add(text("ChromaUnsupported"));
        if (value.FailedHooks != 0) bypassed.Add(text("EnhancementUnavailable"));
        // With nothing active, the inactive text still leads, and any bypass reasons follow it.
        var activeText = active.Count == 0
            ? text("EnhancementInactive")
            : string.Format(text("EnhancementActive"), string.Join(" · ", active));
        bypassed.Insert(0, activeText);
        return string.Join(" · ", bypassed);
    }

    /// <summary>
    /// Turns a 0–1 strength into a percentage before formatting, so 0.35 is passed as about 35.
    /// </summary>
    private static string Strength(string key, float value, Func<string, string> text) =>
        text(key) + " " + string.Format(text("SharpenPercent"), 100f * value);
}
