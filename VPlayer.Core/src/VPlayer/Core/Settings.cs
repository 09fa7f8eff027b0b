namespace VPlayer.Core;

/// <summary>Audio playback state. The delay is in milliseconds; DRC compresses the dynamic range.</summary>
public sealed record AudioSettings(float Volume = 1.0f, bool Muted = false, long DelayMs = 0, bool DrcEnabled = false);

/// <summary>Subtitle rendering state. <see cref="DelayMs" /> is in milliseconds; <see cref="HdrReferenceWhiteNits" /> is
/// the HDR brightness subtitles are normalized against (203 nits ≈ ITU-R BT.2408 reference white).</summary>
public sealed record SubtitleSettings(
    long DelayMs = 0,
    float Scale = 1.0f,
    float VerticalPosition = 0.92f,
    bool OverrideAssStyle = false,
    float HdrReferenceWhiteNits = 203f,
    long SecondaryDelayMs = 0,
    float SecondaryScale = 0.85f,
    float SecondaryVerticalPosition = 0.10f);
