/*
 * Display data for a list row, with a title, an icon, a foreground colour and a dark variant, a
 * trailing accessory icon, and a command with its parameter.
 */
using System.Windows.Input;
using Microsoft.Maui.Graphics;

namespace FENVOVEL.Models.DataTemplate;

public class DefaultItemData
{
    /// <summary>
    /// This default applies only to the parameterless constructor. The other constructor assigns
    /// accessory directly, so leaving it out there gives a null Accessory.
    /// </summary>
    public string Accessory { get; set; } = "icon_chevron_right";

    public DefaultItemData() {}

    public DefaultItemData(string title, string icon, Color foreground = null, Color darkForeground = null, string accessory = null, ICommand command = null, object commandParameter = null)
    {
        Title = title;
        Icon = icon;
        Foreground = foreground;
        // A missing dark colour falls back to the normal one; a red foreground with no dark colour
        // gives red for both.
        DarkForeground = darkForeground == null ? foreground : darkForeground;
        Accessory = accessory;
        Command = command;
        CommandParameter = commandParameter;
    }

    public string Title { get; set; }
    public string Icon { get; set; }
    public Color Foreground { get; set; }
    public Color DarkForeground { get; set; }
    public ICommand Command { get; set; }
    public object CommandParameter { get; set; }
    public Effects.Accessibility.AccessibilityTrait AccessibilityTrait { get; set; } = Effects.Accessibility.AccessibilityTrait.Button;
}
