/*
 * Fills the stage's context menu from scratch. An item is added only when the host supplies the
 * matching action, and most clicks go through stage.Execute with a PlayerCommand instead of
 * calling the host action directly.
 */
using Microsoft.UI.Xaml.Controls;

namespace VPlayer.UI.WinUI;

internal static partial class StageContextMenu
{
    /// <summary>
    /// Items whose host action is missing are left out; the toggles show the stage's current state.
    /// </summary>
    private static void Populate(MenuFlyout menu, VPlayerStage stage)
    {
        // Clearing first keeps repeated openings from stacking duplicate items.
        menu.Items.Clear();
        var actions = stage.Actions;
        if (actions.OpenFile is not null) Add(menu, stage.Text("OpenFile"), () => stage.Execute(PlayerCommand.OpenFile));
        Add(menu, stage.Text("SwitchPlaybackSkin"), stage.ToggleSkin);
        // The checked state comes from whether a compare split is set right now, so it matches the
        // stage at the moment the menu is built.
        var compare = new ToggleMenuFlyoutItem { Text = stage.Text("ToggleCompareSplit"), IsChecked = stage.Video.CompareSplit is not null };
        compare.Click += (_, _) => stage.Execute(PlayerCommand.ToggleCompareSplit);
        menu.Items.Add(compare);
        if (actions.OpenSettings is { } settings) Add(menu, stage.Text("OpenEnhancementControls"), settings);
        // The separator appears only when at least one of the two window items below will follow
        // it.
        if (actions.ToggleMiniPlayer is not null || actions.ToggleAlwaysOnTop is not null) menu.Items.Add(new MenuFlyoutSeparator());
        if (actions.ToggleMiniPlayer is not null) Add(menu, stage.Text("ToggleMiniPlayer"), () => stage.Execute(PlayerCommand.ToggleMiniPlayer));
        if (actions.ToggleAlwaysOnTop is not null)
        {
            // A missing IsAlwaysOnTop query counts as unchecked.
            var top = new ToggleMenuFlyoutItem { Text = stage.Text("ToggleAlwaysOnTop"), IsChecked = actions.IsAlwaysOnTop?.Invoke() == true };
            top.Click += (_, _) => stage.Execute(PlayerCommand.ToggleAlwaysOnTop);
            menu.Items.Add(top);
        }
    }

    /// <summary>
    /// Wraps a plain action as a menu item whose click runs it.
    /// </summary>
    private static void Add(MenuFlyout menu, string text, System.Action action)
    {
        var item = new MenuFlyoutItem { Text = text };
        item.Click += (_, _) => action();
        menu.Items.Add(item);
    }
}
