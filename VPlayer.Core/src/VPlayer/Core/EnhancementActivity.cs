/*
 * Immutable report of which video enhancement stages ran, which were bypassed or downgraded, at
 * what strengths, and how many hooks failed.
 */
namespace VPlayer.Core;

public sealed record EnhancementActivity(
    UpscalerPreset RequestedUpscaler,
    UpscalerPreset EffectiveUpscaler,
    bool UpscalerBypassedNoScale,
    bool UpscalerBypassedRatio,
    bool UpscalerDowngraded,
    bool AnimeRestore,
    bool AnimeRestoreBypassedHdr,
    float SharpenStrength,
    float ClarityStrength,
    bool DebandActive,
    DebandMode DebandMode,
    bool ChromaActive,
    bool ChromaBypassedFormat,
    uint FailedHooks);
