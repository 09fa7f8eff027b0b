/*
 * Checks the default key bindings, the rule that decides when shortcuts may run, and the timeline
 * time format.
 */
using VPlayer.UI.WinUI;
using Windows.System;

namespace VPlayer.UI.Tests;

public sealed class StageRuleTests
{
    [Fact]
    public void DefaultKeys_MatchKeyAndModifiersExactly()
    {
        var keys = KeyBindingMap.Default;

        Assert.True(keys.TryGetValue(new(VirtualKey.Space), out var play));
        Assert.True(keys.TryGetValue(new(VirtualKey.Right, VirtualKeyModifiers.Control), out var next));
        Assert.True(keys.TryGetValue(new(VirtualKey.C, VirtualKeyModifiers.Control | VirtualKeyModifiers.Shift), out var compare));
        Assert.Equal((PlayerCommand.TogglePlayback, PlayerCommand.NextEpisode, PlayerCommand.ToggleCompareSplit), (play, next, compare));
        // Matching needs the exact modifiers, so Ctrl+Space does not fall back to the binding for
        // Space.
        Assert.False(keys.TryGetValue(new(VirtualKey.Space, VirtualKeyModifiers.Control), out _));
    }

    [Theory]
    [InlineData(true, false, false, true)]
    [InlineData(false, false, false, false)]
    [InlineData(true, true, false, false)]
    [InlineData(true, false, true, false)]
    public void KeyPolicy_AllowsShortcutsOnlyInAnActiveWindowWithoutEditingOrPopup(bool active, bool editing, bool popupOpen, bool allowed)
    {
        // Shortcuts are allowed only when the window is active and no text is being edited or
        // popup is open; any one failing condition blocks them.
        Assert.Equal(allowed, PlaybackKeyPolicy.Allows(active, editing, popupOpen));
    }

    [Fact]
    public void FormatTime_ShowsHoursMinutesSecondsAndClampsNegativeToZero()
    {
        // 3_723_999 gives 01:02:03, so the value is read as milliseconds and the trailing 999 is
        // dropped rather than rounded up.
        Assert.Equal(("01:02:03", "00:00:00"), (TimelineScrubber.FormatTime(3_723_999), TimelineScrubber.FormatTime(-5)));
    }
}
