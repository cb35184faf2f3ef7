/*
 * Shows a local HTML world map in an Android WebView for a WorldMapWebView element, and lets page
 * scripts call back into C# through a bridge object named "CSharp". OnElementChanged removes the
 * bridge, the client and the ClearZoomLevel handler from the old element. For the new element it
 * enables file access, JavaScript and DOM storage, registers a WebViewJavascriptInterface and
 * loads the element's UriPath as a file URL. It then installs a WorldMapWebViewClient, whose
 * OnPageFinished waits for the content to have height and then turns on zoom controls and turns
 * off long press and haptics. ClearZoomLevel events from the element run ResetZoomLevel.
 */
using System;
using System.Threading.Tasks;
using BraroNix.Analytics;
using BraroNix.Logging;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Webkit;
using FENVOVEL.Elements;
using FENVOVEL.Resources;
using Xamarin.Forms.Platform.Android;
using FENVOVEL.Droid.Utils;

namespace FENVOVEL.Droid.CustomRenderers
{
	public class WorldMapWebViewCustomRenderer : WebViewRenderer
	{
		/// <summary>
		/// Page scripts reach the bridge under this name, as window.CSharp.PostCountry(...), and
		/// the same value is used to remove it again.
		/// </summary>
		private readonly string _messageHandlerName = "CSharp";

		public WorldMapWebViewCustomRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
		{
			base.OnElementChanged(e);

			// Unsubscribing stops the old element's event from still referencing this renderer.
			if (e.OldElement != null)
			{
				Control.RemoveJavascriptInterface(_messageHandlerName);
				Control?.SetWebViewClient(null);
				(e.OldElement as WorldMapWebView).ClearZoomLevel -= ResetZoomLevel;
			}

			if (e.NewElement != null)
			{
				Control.Settings.AllowFileAccess = true;
				Control.Settings.JavaScriptEnabled = true;
				Control.Settings.DomStorageEnabled = true;
				Control.AddJavascriptInterface(new WebViewJavascriptInterface(this), _messageHandlerName);
				Control.LoadUrl($"file://{(Element as WorldMapWebView).UriPath}");

				(e.NewElement as WorldMapWebView).ClearZoomLevel += ResetZoomLevel;
			}

			// Runs on every element change, so each time the renderer gets a new client bound to
			// the current element.
			var webview = Element as WorldMapWebView;
			if (webview != null && Control != null)
			{
				Control.SetBackgroundColor(Android.Graphics.Color.White);
				Control.SetWebViewClient(new WorldMapWebViewClient(webview));
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && Element != null)
			{
				(Element as WorldMapWebView).ClearZoomLevel -= ResetZoomLevel;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// A factor below 1 zooms out, and scrolling to 0,0 returns the view to the top-left corner
		/// of the map.
		/// </summary>
		private void ResetZoomLevel(object sender, EventArgs e)
		{
			Control.ZoomBy(0.1f);
			Control.ScrollTo(0, 0);
		}
	}

	public class WorldMapWebViewClient: WebViewClient
	{
		private readonly WorldMapWebView _control;

		public WorldMapWebViewClient(WorldMapWebView control)
		{
			_control = control;
		}

		public async override void OnPageFinished(WebView view, string url)
		{
			if (_control != null)
			{
				// Sometimes OnPageFinished is called before the load is FULLY finished.
				// It fails to render the whole image and will cause the HTML to overlap.
				// This will allow up to 10 retries (one retry each 100ms interval with a maximum of 1 second delay).
				int counter = 10; // Set max number of retries
				// The loop exits as soon as ContentHeight is non-zero. If it is still zero after
				// ten waits, setup goes ahead anyway.
				while (view.ContentHeight == 0 && counter-- > 0)
				{
					await Task.Delay(100);
				}

				AddAndRemoveWebViewInteractions(view);
			}

			base.OnPageFinished(view, url);
		}

		/// <summary>
		/// Load failures are only reported to analytics and the log, and the WebView's default
		/// handling follows.
		/// </summary>
		public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
		{
			string message = $"Failed loading worldmap in WebViewCustomRenderer OnReceivedError: {error.Description}";

			Analytics.TrackHandledException(new Exception(message));
			Logging.Log(LogLevel.Error, message);

			base.OnReceivedError(view, request, error);
		}

		/// <summary>
		/// Zoom is enabled only once the page has loaded. The final ZoomBy(0.1f) starts the map
		/// zoomed out, the same way ResetZoomLevel does.
		/// </summary>
		private void AddAndRemoveWebViewInteractions(WebView webView)
		{
			webView.Settings.SetSupportZoom(true);
			webView.Settings.BuiltInZoomControls = true;
			webView.Settings.DisplayZoomControls = true;
			webView.Settings.LoadWithOverviewMode = true;
			webView.LongClickable = false;
			webView.Settings.LightTouchEnabled = false;
			webView.HapticFeedbackEnabled = false;
			webView.ZoomBy(0.1f);
		}
	}
}
