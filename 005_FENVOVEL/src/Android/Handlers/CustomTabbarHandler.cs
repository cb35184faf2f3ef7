using Android.Graphics;
using Android.Text.Style;
using Android.Text;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.BottomNavigation;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Handlers;
using System.Reflection;

namespace FENVOVEL.Android.Handlers;

/// <summary>
/// Handler chosen because you cannot directly assign a custom font family to the Tabbar on Android.
/// </summary>
public class CustomTabbarHandler : TabbedViewHandler
{
	/// <summary>
	/// Subscribes to child additions on the ViewPager2 so the tab font can be applied after the
	/// bottom navigation items exist; any other platform view type gets no subscription.
	/// </summary>
	protected override void ConnectHandler(global::Android.Views.View platformView)
	{
		base.ConnectHandler(platformView);

		// 1. Attempt to directly cast platformView to ViewPager2
		if (platformView is ViewPager2 viewPager)
		{
			// 2. Add event handler for when children are added (for toolbar)
			viewPager.ChildViewAdded += HandleTabbarChildren;
		}
	}

	protected override void DisconnectHandler(global::Android.Views.View platformView)
	{
		base.DisconnectHandler(platformView);

		// 3. Attempt to directly cast platformView to ViewPager2 for unsubscribing
		if (platformView is ViewPager2 viewPager)
		{
			// 4. Remove event handler to prevent memory leaks
			viewPager.ChildViewAdded -= HandleTabbarChildren;
		}
	}

	/// <summary>
	/// Reads private Microsoft.Maui.Controls members by name through reflection; if either name is
	/// absent the lookups yield null and the method does nothing.
	/// </summary>
	private void HandleTabbarChildren(object? sender, global::Android.Views.ViewGroup.ChildViewAddedEventArgs args)
	{
		// 5. Access private field _tabbedPageManager
		FieldInfo? tabbedPageManagerField = typeof(TabbedPage).GetField("_tabbedPageManager", BindingFlags.NonPublic | BindingFlags.Instance);

		if (tabbedPageManagerField?.GetValue(VirtualView) is object tabbedPageManager)
		{
			// 6. Access private property BottomNavigationView
			var bottomNavigationView = (BottomNavigationView?)tabbedPageManager.GetType()?
				.GetProperty("BottomNavigationView", BindingFlags.NonPublic | BindingFlags.Instance)?
				.GetValue(tabbedPageManager);

			if (bottomNavigationView != null)
			{
				// 7. Load the custom font
				var typeface = Typeface.CreateFromAsset(Platform.CurrentActivity?.Assets, "DraberexSansTextTT-Bold_2_0.ttf");

				// 8. Iterate through menu items and apply the custom font
				for (var i = 0; i < bottomNavigationView.Menu.Size(); i++)
				{
					var menuItem = bottomNavigationView.Menu.GetItem(i);
					var titleFormatted = menuItem.TitleFormatted;

					// Only titles already held as a SpannableString are restyled; plain string
					// titles keep the default font.
					if (titleFormatted is SpannableString spannableString)
					{
						// 9. Set the custom font for the title
						spannableString.SetSpan(new TypefaceSpan(typeface), 0, spannableString.Length(), SpanTypes.ExclusiveExclusive);
						// Setting the title again makes the menu item pick up the new span.
						menuItem.SetTitle(spannableString);
					}
				}
			}
		}
	}
}
