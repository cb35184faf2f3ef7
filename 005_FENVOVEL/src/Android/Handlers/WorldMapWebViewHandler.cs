using Android.Graphics;
using Android.Webkit;
using BraroNix.Analytics;
using BraroNix.Logging;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using FENVOVEL.Droid.Utils;
using FENVOVEL.Elements;

namespace FENVOVEL.Android.Handlers;

/// <summary>
/// Handler used to intercept the IN intersection clicks.
/// </summary>
public class WorldMapWebViewHandler : WebViewHandler
{
	/// <summary>
	/// JavaScript on the page reaches the interface object through this global name.
	/// </summary>
	private readonly string _messageHandlerName = "CSharp";

	static WorldMapWebViewHandler()
	{
		// Appended once to the mapper that all web view handlers share, so the world map client
		// replaces the default one for world map handlers only.
		Mapper.AppendToMapping("WebViewClient", (handler, _) =>
		{
			if (handler is WorldMapWebViewHandler worldMapHandler)
				handler.PlatformView.SetWebViewClient(new WorldMapWebViewClient(handler.VirtualView as WorldMapWebView, worldMapHandler));
		});
	}

	protected override void ConnectHandler(global::Android.Webkit.WebView platformView)
	{
		base.ConnectHandler(platformView);

		// File access, JavaScript and DOM storage are enabled before the source is set below so
		// the page loads with them.
		platformView.Settings.AllowFileAccess = true;
		platformView.Settings.JavaScriptEnabled = true;
		platformView.Settings.DomStorageEnabled = true;
		platformView.SetBackgroundColor(global::Android.Graphics.Color.White);
		platformView.AddJavascriptInterface(new WebViewJavascriptInterface(this), _messageHandlerName);

		if (VirtualView is WorldMapWebView webView)
		{
			webView.Source = webView.UriPath;
			webView.ClearZoomLevel += ResetZoomLevel;
		}
	}

	protected override void DisconnectHandler(global::Android.Webkit.WebView platformView)
	{
		base.DisconnectHandler(platformView);

		if (VirtualView is WorldMapWebView webView)
		{
			webView.ClearZoomLevel -= ResetZoomLevel;
		}
	}

	private void ResetZoomLevel(object? sender, EventArgs e)
	{
		// Make sure the webview is reset to default zoomlevel, otherwise it becomes cut off on one side after a new load.
		var zoomOutValue = 0.1f;
		// ZoomBy with 0.1 shrinks the current scale to a tenth, the same zoom out applied after
		// each page load.
		PlatformView.ZoomBy(zoomOutValue);
		PlatformView.ScrollTo(0, 0);
	}

	public class WorldMapWebViewClient(WorldMapWebView control, WebViewHandler handler) : MauiWebViewClient(handler)
	{
		private readonly WorldMapWebView _control = control;

		/// <summary>
		/// async void because the override must return void; the base call runs only after the wait
		/// below.
		/// </summary>
		public async override void OnPageFinished(global::Android.Webkit.WebView view, string url)
		{
			if (_control != null)
			{
				// Waits at most 10 x 100 ms = about one second for content to get a height, then
				// continues regardless.
				var retries = 10;
				while (view.ContentHeight == 0 && retries-- > 0)
				{
					await Task.Delay(100);
				}

				AddAndRemoveWebViewInteractions(view);
			}

			base.OnPageFinished(view, url);
		}

		public override void OnReceivedError(global::Android.Webkit.WebView view, IWebResourceRequest request, WebResourceError error)
		{
			var message = "Failed loading worldmap in WorldMapWebViewHandler. OnReceivedError: " + error.Description;
			// Load errors are reported and logged, then handled by the base client as usual.
			Analytics.TrackHandledException(new Exception(message));
			Logging.Log(LogLevel.Warning, message);
			base.OnReceivedError(view, request, error);
		}

		/// <summary>
		/// Enables zoom controls on WebView, but disables pressing, long press and doubletap.
		/// </summary>
		/// <param name="webView"></param>
		private void AddAndRemoveWebViewInteractions(global::Android.Webkit.WebView webView)
		{
			webView.Settings.SetSupportZoom(true);
			webView.Settings.BuiltInZoomControls = true;
			webView.Settings.DisplayZoomControls = true;
			webView.Settings.LoadWithOverviewMode = true;

			webView.LongClickable = false;
			webView.Settings.LightTouchEnabled = false;
			webView.HapticFeedbackEnabled = false;

			// Call zoom out once, allows fully zooming out to see NL map from Ameland to Maastricht.
			var zoomOutValue = 0.1f;
			webView.ZoomBy(zoomOutValue);
		}
	}
}
