namespace VPlayer.Core;

/// <summary>One selectable track, as reported by the native player.</summary>
public sealed record TrackInfo(
    long Id,
    TrackKind Kind,
    TrackSource Source,
    string Label,
    string Language,
    string Codec,
    bool Selected,
    bool IsDefault = false)
{
    /// <summary>The track as a portable preference (language/label/codec) plus its current positional id as a secondary target.</summary>
    public TrackPreference Preference => new(Language, Label, Codec, Id);

    /// <summary>
    /// The casts map by number, so TrackKind and TrackSource must keep the native enums' numbering;
    /// an unmatched value still converts without error.
    /// </summary>
    internal static TrackInfo FromNative(uniffi.player.TrackInfo track)
        => new(track.id, (TrackKind)track.kind, (TrackSource)track.source, track.label, track.language, track.codec, track.selected, track.isDefault);
}
