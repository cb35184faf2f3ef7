/*
 * Restyles the labels of a Material bottom navigation bar by finding it at a fixed place in the
 * container's view tree and setting the text styles for selected and unselected tabs.
 */
using Android.Views;
using Google.Android.Material.BottomNavigation;
using Xamarin.Forms.Platform.Android;

namespace FENVOVEL.Droid.Effects
{
    public class BottomTabEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            // This expects the container's first child to be a ViewGroup whose second child is the
            // BottomNavigationView. Any other layout leaves the labels unstyled.
            if (!(Container.GetChildAt(0) is ViewGroup childAt))
            {
                return;
            }

            if (!(childAt.GetChildAt(1) is BottomNavigationView itemBar))
            {
                return;
            }

            itemBar.ItemTextAppearanceActive = Resource.Style.BottomTabBarLabelTextStyleSelected;
            itemBar.ItemTextAppearanceInactive = Resource.Style.BottomTabBarLabelTextStyle;
        }

        protected override void OnDetached()
        {

        }
    }
}
