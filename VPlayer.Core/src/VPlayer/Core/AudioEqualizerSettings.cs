namespace VPlayer.Core;

/// <summary>
/// Ten equalizer bands in dB. The default value has null bands; <see cref="Normalized" /> always
/// gives ten finite bands.
/// </summary>
public readonly record struct AudioEqualizerSettings(bool Enabled, float[]? BandsDb, bool DialogueBoost)
{
    public const int BandCount = 10;

    /// <summary>The gain range of one band, picked here as ±12 dB.</summary>
    public const float MaxGainDb = 12f;

    /// <summary>
    /// Missing bands become 0 dB, extra bands are dropped, non-finite gains become 0 and the rest
    /// are clamped to ±<see cref="MaxGainDb" />. Normalizing twice gives the same bands.
    /// </summary>
    public AudioEqualizerSettings Normalized()
    {
        var bands = new float[BandCount];
        for (var i = 0; i < bands.Length && i < (BandsDb?.Length ?? 0); i++)
            bands[i] = float.IsFinite(BandsDb![i]) ? Math.Clamp(BandsDb[i], -MaxGainDb, MaxGainDb) : 0f;
        return this with { BandsDb = bands };
    }
}
