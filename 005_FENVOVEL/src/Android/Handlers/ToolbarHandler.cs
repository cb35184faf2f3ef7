/*
 * Centers the Material toolbar title and restyles each TextView added to the toolbar with the
 * bundled bold font asset. The child-added listener is attached on connect and removed just before
 * base disconnect.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.AppBar;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Platform;
using FENVOVEL.Elements;

namespace FENVOVEL.Android.Handlers;

/// <summary>
/// Handler chosen because you cannot manipulate the AT Bar directly in MAUI.
/// </summary>
public class ToolbarHandler : Microsoft.Maui.Handlers.ToolbarHandler
{
	protected override void ConnectHandler(MaterialToolbar platformView)
	{
		base.ConnectHandler(platformView);
		platformView.TitleCentered = true;
		platformView.ChildViewAdded += HandleToolbarChildren;
	}

	protected override void DisconnectHandler(MaterialToolbar platformView)
	{
		platformView.ChildViewAdded -= HandleToolbarChildren;
		base.DisconnectHandler(platformView);
	}

	private void HandleToolbarChildren(object? sender, global::Android.Views.ViewGroup.ChildViewAddedEventArgs args)
	{
		// Child views that are not text views pass through unchanged.
		if (args.Child is TextView tv)
		{
			var typeface = Typeface.CreateFromAsset(Platform.CurrentActivity?.Assets, "DraberexSansTextTT-Bold_2_0.ttf");
			tv.Typeface = typeface;
			// A plain TextSize value is in scaled pixels (sp), so 18 follows the user's font-size
			// setting.
			tv.TextSize = 18;
		}
	}
}
