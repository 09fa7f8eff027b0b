namespace VPlayer.Core;

/// <summary>
/// Idle is the zero member, so a fresh state reads Idle. VPlayer maps each native state by name.
/// </summary>
public enum PlaybackState
{
    Idle,
    Loading,
    Ready,
    Playing,
    Buffering,
    Paused,
    Ended,
    Error,
}

/// <summary>
/// Fast seeks to the nearest key frame; Exact lands on the requested time.
/// </summary>
public enum SeekMode
{
    Fast,
    Exact,
}

/// <summary>
/// The enums below have the same members in the same order as their uniffi.player namesakes,
/// because VPlayer and TrackInfo cast them by number.
/// </summary>
public enum QualityPreset
{
    PowerSaving,
    Balanced,
    HighQuality,
}

public enum ToneMappingMode
{
    Auto,
    Bt2390,
    Spline,
    Reinhard,
    Clip,
}

public enum ColorManagementMode
{
    System,
    IccProfile,
}

public enum AspectMode
{
    Auto,
    Ratio16x9,
    Ratio4x3,
    Ratio235,
    Fill,
}

/// <summary>
/// Auto is the zero member, so default(DebandMode) is Auto.
/// </summary>
public enum DebandMode
{
    Auto,
    Off,
    Low,
    Medium,
    High,
}

public enum TrackKind
{
    Video,
    Audio,
    Subtitle,
}

public enum TrackSource
{
    Embedded,
    ExternalFile,
    DynamicStream,
}

public enum SubtitleDisplayMode
{
    OriginalFirst,
    TranslationFirst,
    TranslationOnly,
    OriginalOnly,
}

/// <summary>
/// Compilation is reported when a shader fails to parse; anything later is Runtime.
/// </summary>
public enum CustomShaderFailureKind
{
    Compilation,
    Runtime,
}
