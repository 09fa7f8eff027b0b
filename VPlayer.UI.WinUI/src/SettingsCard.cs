/*
 * Builds the pieces of a settings page in code. Row lays out an icon, a title with an optional
 * description, and a control in a three-column grid, then wraps the grid in a padded Border via
 * Frame. Frame and Secondary pick up app-level styles by resource key through UseStyle. Actions
 * lines elements up on the right, and Toggle gives a label-less switch an accessible name.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace VPlayer.UI.WinUI;

internal static class SettingsCard
{
    internal const double ChoiceWidth = 200;

    internal static StackPanel Actions(params UIElement[] children)
    {
        var panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Spacing = 8 };
        foreach (var child in children) panel.Children.Add(child);
        return panel;
    }

    internal static Border Frame(UIElement content, Thickness? padding = null)
    {
        var border = new Border { Child = content, Padding = padding ?? new Thickness(14, 10, 14, 10) };
        UseStyle(border, "VPlayerSettingsCardStyle");
        return border;
    }

    internal static Border Row(string title, string glyph, FrameworkElement control, TextBlock? description = null)
    {
        var text = new StackPanel { Spacing = 2, VerticalAlignment = VerticalAlignment.Center };
        text.Children.Add(new TextBlock { Text = title, TextWrapping = TextWrapping.WrapWholeWords });
        if (description != null) text.Children.Add(description);

        // Columns are Auto, star, Auto, so the text takes the leftover width and long titles wrap
        // while the icon and control keep their size. The row gets a taller minimum when a
        // description adds a second line.
        var grid = new Grid { ColumnSpacing = 12, MinHeight = description == null ? 28 : 44 };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new ColumnDefinition());
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        var icon = Icon(glyph);
        icon.VerticalAlignment = VerticalAlignment.Center;
        control.VerticalAlignment = VerticalAlignment.Center;
        // The icon stays in column 0, the default, so only the text and control need a column set.
        Grid.SetColumn(text, 1);
        Grid.SetColumn(control, 2);
        grid.Children.Add(icon);
        grid.Children.Add(text);
        grid.Children.Add(control);
        return Frame(grid);
    }

    internal static TextBlock Secondary(string text = "")
    {
        var block = new TextBlock { Text = text, TextWrapping = TextWrapping.WrapWholeWords };
        UseStyle(block, "VPlayerSettingsSecondaryStyle");
        return block;
    }

    internal static ToggleSwitch Toggle(string label, string? tag = null)
    {
        // Empty On/Off content and a zero MinWidth keep the switch compact. The label is exposed
        // only as the automation name.
        var toggle = new ToggleSwitch { Tag = tag, OnContent = "", OffContent = "", MinWidth = 0 };
        AutomationProperties.SetName(toggle, label);
        return toggle;
    }

    internal static FontIcon Icon(string glyph, double size = 16) => new()
    {
        Glyph = glyph, FontFamily = new FontFamily("Segoe Fluent Icons"), FontSize = size,
    };

    internal static void UseStyle(FrameworkElement element, string key)
    {
        // If the key is missing or the resource isn't a Style, the element keeps its default look
        // and no error is raised.
        if (Application.Current.Resources.TryGetValue(key, out var value) && value is Style style) element.Style = style;
    }
}
