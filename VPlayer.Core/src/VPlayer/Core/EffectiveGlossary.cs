/*
 * Immutable pairing of glossary entries with a fingerprint string, compared by value.
 */
namespace VPlayer.Core;

public sealed record EffectiveGlossary(
    IReadOnlyList<GlossaryEntry> Entries,
    string Fingerprint);
