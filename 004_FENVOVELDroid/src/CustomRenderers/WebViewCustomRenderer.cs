using Android.Content;
using Android.Webkit;
using FENVOVEL.Droid.Utils;
using FENVOVEL.Elements;
using System;
using Xamarin.Forms.Platform.Android;
using Application = Android.App.Application;
using WebView = Xamarin.Forms.WebView;

namespace FENVOVEL.Droid.CustomRenderers
{
    public class WebViewCustomRenderer : WebViewRenderer
    {
        /// <summary>
        /// Page JavaScript sees the bridge object under this name, and adding and removing the
        /// bridge must use the same value.
        /// </summary>
        private readonly string _messageHandlerName = "CSharp";

        public WebViewCustomRenderer(Context context) : base(context)
        { }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);

            if(e.OldElement != null)
            {
                Control.RemoveJavascriptInterface(_messageHandlerName);
                Control?.SetWebViewClient(null);
                if (e.OldElement is WorldMapWebView oldView)
                {
                    oldView.ClearZoomLevel -= ResetZoomLevel;
                }
            }

            if (e.NewElement != null)
            {
                Control.AddJavascriptInterface(new WorldMapJavascriptInterface(this), _messageHandlerName);
                Control.LoadUrl($"file://{(Element as WorldMapWebView).UriPath}");
                ((WorldMapWebView)e.NewElement).ClearZoomLevel += ResetZoomLevel;
                Control.Settings.AllowFileAccess = true;
            }

            // This runs after both branches, so a client bound to the current element replaces the
            // one cleared above.
            if (Element is WorldMapWebView view && Control != null)
            {
                Control.SetBackgroundColor(Android.Graphics.Color.White);
                Control.SetWebViewClient(new ExtendedWebViewClient(view));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing stops the element's event from keeping a reference to this renderer
            // after it is disposed.
            if (disposing && Element != null)
            {
                ((WorldMapWebView)Element).ClearZoomLevel -= ResetZoomLevel;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Zooms out by a factor of 0.1, then scrolls back to the top-left corner.
        /// </summary>
        void ResetZoomLevel(object sender, EventArgs e)
        {
            Control.ZoomBy(0.1F);
            Control.ScrollTo(0, 0);
        }
    }

    public class ExtendedWebViewClient : WebViewClient
    {
        readonly WorldMapWebView _control;

        public ExtendedWebViewClient(WorldMapWebView control)
        {
            _control = control;
        }

        public override async void OnPageFinished(Android.Webkit.WebView view, string url)
        {
            if(_control != null)
            {
                // Waits until the page has height. i counts down from 10, and each pass where
                // ContentHeight is still 0 waits 100 ms, so there are at most 10 waits, about one
                // second. A non-zero height ends the loop at once.
                for (int i = 10; view.ContentHeight == 0 && i-- > 0; await System.Threading.Tasks.Task.Delay(100)) ;
                AddAndRemoveWebViewInteractions(view);
            }
            
            base.OnPageFinished(view, url);
        }

        public override void OnReceivedError(Android.Webkit.WebView view, IWebResourceRequest request, WebResourceError error)
        {
            var errStr = $"Failed loading worldmap in WebViewCustomRenderer OnReceivedError: {error.Description}";
            BraroNix.Analytics.Analytics.TrackHandledException(new Exception(errStr));
            BraroNix.Logging.Logging.Log(BraroNix.Logging.LogLevel.ERROR, errStr);
            base.OnReceivedError(view, request, error);
        }

        private void AddAndRemoveWebViewInteractions(Android.Webkit.WebView webView)
        {
            webView.Settings.SetSupportZoom(true);
            webView.Settings.BuiltInZoomControls = true;
            webView.Settings.DisplayZoomControls = true;
            webView.Settings.LoadWithOverviewMode = true;
            webView.LongClickable = false;
            webView.Settings.LightTouchEnabled = false;
            webView.HapticFeedbackEnabled = false;
            webView.ZoomBy(0.1F);
        }
    }
}
