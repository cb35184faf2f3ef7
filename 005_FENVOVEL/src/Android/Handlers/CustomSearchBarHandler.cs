/*
 * Restyles the native Android search view when the handler connects. It gives the MAUI element a
 * white background, clips the view to a rounded outline and swaps in a white search icon. It also
 * makes the inner edit frame transparent so the rounded white background shows through.
 */
using Microsoft.Maui.Handlers;
using AndroidX.AppCompat.Widget;
using FENVOVEL.Elements;

namespace FENVOVEL.Android.Handlers;

public class CustomSearchBarHandler : SearchBarHandler
{
    protected override void ConnectHandler(SearchView platformView)
    {
        base.ConnectHandler(platformView);

        if (VirtualView is CustomSearchBar customSearchBar)
        {
            customSearchBar.BackgroundColor = Microsoft.Maui.Graphics.Colors.White;
        }

        // The provider defines the outline shape and ClipToOutline applies it as a clip, so both
        // lines are needed for the rounded corners.
        platformView.OutlineProvider = new ViewOutlineRoundedCornerProvider();
        platformView.ClipToOutline = true;

        // change the icon search with a custom white icon
        var searchIcon = Context.GetDrawable(Resource.Drawable.search_a11y_white);

        global::Android.Widget.ImageView magIcon = PlatformView.FindViewById<global::Android.Widget.ImageView>(Resource.Id.search_mag_icon);
        // FindViewById returns null when the layout has no view with that id, so the icon swap is
        // skipped rather than throwing.
        magIcon?.SetImageDrawable(searchIcon);

        global::Android.Views.View TopView = PlatformView.FindViewById(Resource.Id.search_edit_frame);
        TopView?.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
    }

    internal class ViewOutlineRoundedCornerProvider : global::Android.Views.ViewOutlineProvider
    {
        public override void GetOutline(global::Android.Views.View view, global::Android.Graphics.Outline outline)
        {
            // The corner radius is a fixed 25 pixels, whatever the density: a 300×48 view gets a
            // 300×48 rounded rectangle with 25px corners.
            if(view != null && outline != null)
                outline.SetRoundRect(0, 0, view.Width, view.Height, 25f);
        }
    }
}
