/*
 * Shows an editable list of custom shaders: an import button, a count line, and one row per shader
 * with an enable toggle, move up and down buttons, and a delete button. The control keeps no
 * shader list of its own: `read` returns the current list and `apply` stores a new one. Every edit
 * builds a fresh list from `read()`, passes it to `apply`, then calls `Refresh`. `Refresh` redraws
 * the rows from whatever `read` then returns. `settingsLayout` chooses between a compact card
 * layout and a plain stacked layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VPlayer.Core;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;

namespace VPlayer.UI.WinUI;

internal sealed class CustomShaderControl : StackPanel
{
    /// <summary>
    /// Called again on every edit and refresh, so handlers always work from the current list rather
    /// than a snapshot taken when the row was built.
    /// </summary>
    private readonly Func<IReadOnlyList<CustomShaderSettings>> read;
    private readonly Action<IReadOnlyList<CustomShaderSettings>> apply;
    private readonly Func<string, string> text;
    private readonly bool settingsLayout;
    private readonly StackPanel list = new() { Spacing = 4 };
    private readonly TextBlock count = new();
    /// <summary>
    /// Id and toggle of each shown row, in display order; `Refresh` compares these ids with
    /// `read()` to decide whether the existing rows can be kept.
    /// </summary>
    private readonly List<(ulong Id, ToggleSwitch Enabled)> rows = [];
    /// <summary>
    /// True while `Refresh` sets toggles in code, so their Toggled handlers skip calling `apply`
    /// for changes the user did not make.
    /// </summary>
    private bool refreshing;

    internal CustomShaderControl(Func<IReadOnlyList<CustomShaderSettings>> read,
        Func<IReadOnlyList<CustomShaderSettings>, System.Threading.Tasks.Task<IReadOnlyList<CustomShaderSettings>?>> import,
        Action<IReadOnlyList<CustomShaderSettings>> apply, Func<string, string> text, bool settingsLayout = false)
    {
        this.read = read; this.apply = apply; this.text = text;
        this.settingsLayout = settingsLayout;
        Spacing = 6;
        var add = new Button { Content = text("ImportCustomShaders"), Tag = "ImportCustomShaders" };
        if (settingsLayout)
        {
            var badge = new Border { Child = count, VerticalAlignment = VerticalAlignment.Center, Padding = new Thickness(8, 4, 8, 4) };
            SettingsCard.UseStyle(badge, "VPlayerSettingsBadgeStyle");
            Children.Add(new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 8,
                Children = { add, badge }
            });
            Children.Add(SettingsCard.Secondary(text("CustomShaderOrder")));
        }
        else
        {
            Children.Add(new TextBlock
            {
                Text = text("CustomShaders"),
                FontWeight = FontWeights.SemiBold
            });
            Children.Add(new TextBlock
            {
                Text = text("CustomShaderOrder"),
                TextWrapping = TextWrapping.Wrap
            });
            Children.Add(count);
            Children.Add(add);
        }
        // The button stays disabled while the import is awaited, so a second import cannot start;
        // `finally` re-enables it even if `import` throws. A null result leaves the list
        // unchanged.
        add.Click += async (_, _) =>
        {
            add.IsEnabled = false;
            try
            {
                var imported = await import(read());
                if (imported is not null) Update(imported);
            }
            finally { add.IsEnabled = true; }
        };
        Children.Add(list);
        Refresh();
    }

    internal void Refresh()
    {
        var shaders = read();
        // Fast path when the ids match in the same order, including when both lists are empty:
        // only the count and toggle states are updated and the existing controls stay. For
        // example, shown [3, 7] against read [3, 7] syncs the toggles, while read [7, 3] rebuilds
        // every row.
        if (rows.Select(row => row.Id).SequenceEqual(shaders.Select(static shader => shader.Id)))
        {
            count.Text = string.Format(text("CustomShaderCount"), shaders.Count, 16);
            refreshing = true;
            for (var index = 0; index < rows.Count; index++)
                rows[index].Enabled.IsOn = shaders[index].Enabled;
            refreshing = false;
            return;
        }
        count.Text = string.Format(text("CustomShaderCount"), shaders.Count, 16);
        // The ids changed through an import, a move or a delete, so every row is rebuilt from
        // scratch.
        rows.Clear(); list.Children.Clear();
        for (var index = 0; index < shaders.Count; index++)
        {
            var shader = shaders[index];
            var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
            var name = new TextBlock { Text = shader.FileName, TextTrimming = TextTrimming.CharacterEllipsis, VerticalAlignment = VerticalAlignment.Center };
            ToolTipService.SetToolTip(name, shader.FileName);
            var enabled = new ToggleSwitch { IsOn = shader.Enabled, OffContent = "", OnContent = "", MinWidth = 0 };
            AutomationProperties.SetName(enabled, shader.FileName);
            enabled.Toggled += (_, _) =>
            {
                if (refreshing) return;
                // Rereads the list and replaces only the entry whose Id matches this row, copying
                // it with the new toggle state. Because the ids stay the same, the following
                // `Refresh` takes the fast path and keeps this row's controls.
                var next = read().Select(item => item.Id == shader.Id ? item with { Enabled = enabled.IsOn } : item).ToArray();
                Update(next);
            };
            rows.Add((shader.Id, enabled));
            row.Children.Add(enabled);
            // The first row cannot move up and the last row cannot move down, so those buttons
            // start disabled.
            row.Children.Add(MoveButton(true, "MoveShaderUp", shader, index > 0));
            row.Children.Add(MoveButton(false, "MoveShaderDown", shader, index + 1 < shaders.Count));
            var remove = new Button { Content = settingsLayout ? SettingsCard.Icon("\uE74D", 16) : text("Delete") };
            AutomationProperties.SetName(remove, text("Delete"));
            ToolTipService.SetToolTip(remove, text("Delete"));
            // Deleting changes the id sequence, so the `Refresh` inside `Update` rebuilds the
            // whole list.
            remove.Click += (_, _) => Update(read().Where(item => item.Id != shader.Id).ToArray());
            row.Children.Add(remove);
            if (settingsLayout)
            {
                // The name fills the stretching first column, and the buttons sit in an auto-sized
                // second column beside it.
                var grid = new Grid { ColumnSpacing = 8 };
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                Grid.SetColumn(row, 1);
                grid.Children.Add(name); grid.Children.Add(row);
                list.Children.Add(SettingsCard.Frame(grid, new Thickness(10, 5, 6, 5)));
                continue;
            }
            list.Children.Add(new StackPanel { Spacing = 3, Children = { name, row } });
        }
    }

    private Button MoveButton(bool up, string label, CustomShaderSettings shader, bool enabled)
    {
        var button = new Button { Content = settingsLayout ? SettingsCard.Icon(up ? "\uE74A" : "\uE74B", 16) : up ? "↑" : "↓", MinWidth = 30, IsEnabled = enabled };
        // `label` is a format string that receives the shader's file name as its first argument.
        var tooltip = string.Format(text(label), shader.FileName);
        ToolTipService.SetToolTip(button, tooltip);
        AutomationProperties.SetName(button, tooltip);
        button.Click += (_, _) => Move(shader.Id, up ? -1 : 1);
        return button;
    }

    /// <summary>
    /// Finds the shader by id in a fresh copy of the list and swaps it with its neighbour. It does
    /// nothing if the id is missing or the neighbour is out of range. For example, with 3 shaders,
    /// an id at index 2 and a delta of +1 gives target 3, which is not less than 3, so the method
    /// returns.
    /// </summary>
    private void Move(ulong id, int delta)
    {
        var shaders = read().ToList();
        var source = shaders.FindIndex(item => item.Id == id);
        var target = source + delta;
        if (source < 0 || target < 0 || target >= shaders.Count)
            return;
        (shaders[source], shaders[target]) = (shaders[target], shaders[source]);
        Update(shaders);
    }

    /// <summary>
    /// `apply` runs before `Refresh`, so `Refresh` reads back and shows the list as stored.
    /// </summary>
    private void Update(IReadOnlyList<CustomShaderSettings> shaders)
    { apply(shaders); Refresh(); }
}
