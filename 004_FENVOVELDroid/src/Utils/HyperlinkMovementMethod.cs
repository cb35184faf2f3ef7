/*
 * Handles links in a TextView by sending a tapped URLSpan's URL to the app's hyperlink service
 * instead of letting LinkMovementMethod open it. Instance exposes one shared object, created on
 * first use.
 */
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Text.Method;
using Android.Widget;
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Services.Interfaces;
using Xamarin.Forms;
using BraroNix.Extensions;

namespace FENVOVEL.Droid.Utils
{
    public class HyperlinkMovementMethod : LinkMovementMethod
    {
        private static IMovementMethod _instance;

        public static IMovementMethod Instance => _instance ??= new HyperlinkMovementMethod();

        public override bool OnTouchEvent(TextView widget, ISpannable buffer, MotionEvent e)
        {
            if (e.Action == MotionEventActions.Up)
            {
                // On finger lift, the touch point is converted to text coordinates by removing
                // padding and adding scroll. For example, x=50 with 16 left padding and no scroll
                // becomes 34, which is then mapped to a line and a character offset.
                int x = (int)e.GetX();
                int y = (int)e.GetY();

                x -= widget.TotalPaddingLeft;
                y -= widget.TotalPaddingTop;

                x += widget.ScrollX;
                y += widget.ScrollY;

                var layout = widget.Layout;
                int line = layout.GetLineForVertical(y);
                int offset = layout.GetOffsetForHorizontal(line, x);

                var links = buffer.GetSpans(offset, offset, Java.Lang.Class.FromType(typeof(URLSpan)));

                // Only the first span at that offset is used. Other touch actions, and taps that
                // miss a link, go to LinkMovementMethod's default handling.
                if (links.Length > 0)
                {
                    if (links[0] is URLSpan urlSpan)
                    {
                        var uri = urlSpan.URL;
                        return HandleHyperlink(uri);
                    }
                }
            }

            return base.OnTouchEvent(widget, buffer, e);
        }

        private bool HandleHyperlink(string uri)
        {
            App.Services.GetRequiredService<IHyperlinkService>().HandleHyperlinkAsync(uri).RunInBackground();

            // Returning false without calling the base means LinkMovementMethod never opens the
            // URL itself.
            return false;
        }
    }
}
