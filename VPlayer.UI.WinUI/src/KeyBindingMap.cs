/*
 * Maps key chords (a virtual key plus modifier flags) to player commands so a key press can be
 * resolved to a command. Default holds the built-in table. The constructor copies any other table
 * into its own dictionary, and TryGetValue looks chords up in it.
 */
using Windows.System;
using VPlayer.Core;

namespace VPlayer.UI.WinUI;

/// <summary>
/// As a record struct, a chord compares by value, so it works as a dictionary key. Omitting
/// Modifiers means the chord matches only a press with no modifiers held.
/// </summary>
public readonly record struct KeyChord(VirtualKey Key, VirtualKeyModifiers Modifiers = VirtualKeyModifiers.None);

public sealed class KeyBindingMap
{
    public static KeyBindingMap Default { get; } = new(new Dictionary<KeyChord, PlayerCommand>
    {
        [new(VirtualKey.Space)] = PlayerCommand.TogglePlayback,
        [new(VirtualKey.Left)] = PlayerCommand.SeekBack,
        [new(VirtualKey.Right)] = PlayerCommand.SeekForward,
        [new(VirtualKey.Down)] = PlayerCommand.Quieter,
        [new(VirtualKey.Up)] = PlayerCommand.Louder,
        [new(VirtualKey.F)] = PlayerCommand.ToggleFullScreen,
        [new(VirtualKey.Escape)] = PlayerCommand.ExitFullScreen,
        [new(VirtualKey.M)] = PlayerCommand.ToggleMute,
        [new(VirtualKey.S)] = PlayerCommand.Screenshot,
        [new(VirtualKey.A)] = PlayerCommand.CycleAudio,
        [new(VirtualKey.I)] = PlayerCommand.Statistics,
        [new((VirtualKey)219)] = PlayerCommand.Slower,
        [new((VirtualKey)221)] = PlayerCommand.Faster,
        [new((VirtualKey)188)] = PlayerCommand.PreviousFrame,
        [new((VirtualKey)190)] = PlayerCommand.NextFrame,
        [new(VirtualKey.Left, VirtualKeyModifiers.Control)] = PlayerCommand.PreviousEpisode,
        [new(VirtualKey.Right, VirtualKeyModifiers.Control)] = PlayerCommand.NextEpisode,
        [new(VirtualKey.P, VirtualKeyModifiers.Control | VirtualKeyModifiers.Shift)] = PlayerCommand.ToggleMiniPlayer,
        [new(VirtualKey.T, VirtualKeyModifiers.Control | VirtualKeyModifiers.Shift)] = PlayerCommand.ToggleAlwaysOnTop,
        [new(VirtualKey.C, VirtualKeyModifiers.Control | VirtualKeyModifiers.Shift)] = PlayerCommand.ToggleCompareSplit,
        [new(VirtualKey.K)] = PlayerCommand.SkipSegment,
    });

    private readonly IReadOnlyDictionary<KeyChord, PlayerCommand> bindings;

    /// <summary>
    /// Copies the pairs into a new dictionary, so later changes to the source sequence don't affect
    /// lookups. A duplicate chord makes the Dictionary constructor throw.
    /// </summary>
    public KeyBindingMap(IEnumerable<KeyValuePair<KeyChord, PlayerCommand>> bindings) => this.bindings = new Dictionary<KeyChord, PlayerCommand>(bindings);
    public IReadOnlyDictionary<KeyChord, PlayerCommand> Bindings => bindings;
    /// <summary>
    /// Lookup is exact: Control+Shift+Left finds nothing, even though Left and Control+Left are
    /// both bound.
    /// </summary>
    public bool TryGetValue(KeyChord chord, out PlayerCommand command) => bindings.TryGetValue(chord, out command);
}
