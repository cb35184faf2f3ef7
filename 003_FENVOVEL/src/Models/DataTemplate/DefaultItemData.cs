/*
 * Data for a default list row: a title, an icon, light and dark foreground colors, an accessory
 * image name, an accessibility trait, and a command with its parameter.
 */
using FENVOVEL.Effects.Accessibility;
using System.Windows.Input;
using Xamarin.Forms;

namespace FENVOVEL.Models.DataTemplate
{
    public partial class DefaultItemData
    {
        /// <summary>
        /// Leaves the property initializers in place, so the accessory stays icon_chevron_right and
        /// the trait stays Button.
        /// </summary>
        public DefaultItemData()
        {
        }

        /// <summary>
        /// The parameter defaults replace those initializers: omitting accessory or trait gives
        /// null and None, not the chevron and Button.
        /// </summary>
        public DefaultItemData(string title, string icon, Color foreground = default, Color darkForeground = default, string accessory = null, AccessibilityTrait accessibilityTrait = AccessibilityTrait.None, ICommand command = null, object commandParameter = null)
        {
            Title = title;
            Icon = icon;
            Foreground = foreground;
            // A dark color left at default falls back to the light one; if only a foreground is
            // passed, both modes get the same color.
            DarkForeground = darkForeground == default ? foreground : darkForeground;
            Accessory = accessory;
            Command = command;
            CommandParameter = commandParameter;
            AccessibilityTrait = accessibilityTrait;
        }

        public string Title { get; set; }

        public string Icon { get; set; }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        public string Accessory { get; set; } = "icon_chevron_right";

        public AccessibilityTrait AccessibilityTrait { get; set; } = AccessibilityTrait.Button;
    }
}
