/*
 * Builds the root tab container, putting Android tabs at the bottom, turning off swipe and
 * animated page changes, and applying a theme background and a bottom-tab effect.
 */
using FENVOVEL.Effects;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using AndroidShell = Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;

namespace FENVOVEL.Pages
{
    public class MainTabbedPage : TabbedPage
    {

        public MainTabbedPage()
        {
            AndroidShell.TabbedPage.SetToolbarPlacement(On<Android>(), AndroidShell.ToolbarPlacement.Bottom);
            AndroidShell.TabbedPage.SetIsSwipePagingEnabled(On<Android>(), false);
            AndroidShell.TabbedPage.SetIsSmoothScrollEnabled(On<Android>(), false);
            // The cast fails at runtime unless the BackgroundColor resource holds a Color.
            BackgroundColor = (Color)Application.Current.Resources["BackgroundColor"];
            Effects.Add(new BottomTabEffect());
        }

    }
}
