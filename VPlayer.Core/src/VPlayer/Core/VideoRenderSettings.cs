/*
 * Immutable records hold video rendering options: decode, color, tone and geometry settings as
 * positional parameters with defaults, and enhancement options as init-only properties. They also
 * hold custom shader entries and shader failure reports. Changes are made by copying with
 * with-expressions.
 */
namespace VPlayer.Core;

public sealed record CustomShaderSettings(ulong Id, string FileName, string Source, bool Enabled = true);

public sealed record CustomShaderFailure(
    ulong Id,
    string FileName,
    CustomShaderFailureKind Kind,
    ulong? Signature);

public sealed record VideoRenderSettings(
    bool HardwareDecode = true,
    QualityPreset Quality = QualityPreset.Balanced,
    ToneMappingMode ToneMapping = ToneMappingMode.Auto,
    ColorManagementMode ColorManagement = ColorManagementMode.System,
    bool Deinterlace = true,
    float Brightness = 0f,
    float Contrast = 0f,
    float Saturation = 0f,
    float Gamma = 0f,
    float Hue = 0f,
    AspectMode Aspect = AspectMode.Auto,
    int RotationDegrees = 0,
    bool MirrorHorizontal = false,
    bool MirrorVertical = false)
{
    public UpscalerPreset UpscalerPreset { get; init; }

    public float SharpenStrength { get; init; }

    public float ClarityStrength { get; init; }

    public DebandMode DebandMode { get; init; }

    public bool ChromaEnhance { get; init; }

    /// <summary>
    /// Left out of JSON, so after deserialization this is an empty array, not null. Record equality
    /// compares this list by reference, not by its contents.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public System.Collections.Generic.IReadOnlyList<CustomShaderSettings> CustomShaders { get; init; }
        = System.Array.Empty<CustomShaderSettings>();

    public float? CompareSplit { get; init; }
}
