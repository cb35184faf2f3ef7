/*
 * Sends taps on URL links in a TextView to the app's hyperlink service instead of letting Android
 * open them. On a finger-up event the touch point is mapped to a character offset in the text
 * layout, and the URLSpan at that offset is looked up. A found link goes to HandleHyperlink. Every
 * other event, and an up event that hits no link, goes to the base LinkMovementMethod.
 */
using System;
using Android.Text.Method;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using BraroNix.Extensions;
using Microsoft.Extensions.DependencyInjection;

namespace FENVOVEL.Droid.Utils;

public class HyperlinkMovementMethod : LinkMovementMethod
{
    private static IMovementMethod _instance;

    public static IMovementMethod Instance => _instance ?? (_instance = new HyperlinkMovementMethod());

    public override bool OnTouchEvent(TextView widget, ISpannable buffer, MotionEvent e)
    {
        if (e.Action != MotionEventActions.Up)
            return base.OnTouchEvent(widget, buffer, e);

        // Converts the view-relative touch point into layout coordinates: for example, a tap at x
        // 50 in a view with 16 px total left padding and no horizontal scroll becomes x 34.
        var x = (int)e.GetX();
        var y = (int)e.GetY();
        x -= widget.TotalPaddingLeft;
        y -= widget.TotalPaddingTop;
        x += widget.ScrollX;
        y += widget.ScrollY;

        var layout = widget.Layout;
        var line = layout.GetLineForVertical(y);
        var offset = layout.GetOffsetForHorizontal(line, x);

        var links = buffer.GetSpans(offset, offset, Java.Lang.Class.FromType(typeof(URLSpan)));
        // Only the first span covering the offset is used if several overlap.
        if (links.Length > 0 && links[0] is URLSpan link)
        {
            return HandleHyperlink(link.URL);
        }

        return base.OnTouchEvent(widget, buffer, e);
    }

    /// <summary>
    /// Returning here without calling the base method means the span's own click handling does not
    /// run; the service call is only started, not awaited.
    /// </summary>
    private bool HandleHyperlink(string uri)
    {
        App.Services.GetRequiredService<FENVOVEL.Services.Interfaces.IHyperlinkService>().HandleHyperlinkAsync(uri).RunInBackground();

        return false;
    }
}
