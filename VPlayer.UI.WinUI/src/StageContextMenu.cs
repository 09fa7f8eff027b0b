/*
 * Creates a menu flyout for a stage and leaves its items to Populate, which runs on every Opening
 * event.
 */
using Microsoft.UI.Xaml.Controls;
using VPlayer.Core;

namespace VPlayer.UI.WinUI;

internal static partial class StageContextMenu
{
    internal static MenuFlyout Create(VPlayerStage stage)
    {
        var menu = new MenuFlyout();
        menu.Opening += (_, _) => Populate(menu, stage);
        return menu;
    }
}
