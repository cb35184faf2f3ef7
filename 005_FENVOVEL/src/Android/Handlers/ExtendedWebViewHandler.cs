/*
 * Swaps in an ExtendedWebViewClient for web views run by this handler. The static constructor
 * appends the mapping once, and the type check leaves other handlers on the shared mapper
 * untouched.
 */
using Android.Webkit;
using Microsoft.Maui.Handlers;
using FENVOVEL.Android.Utils;
using FENVOVEL.Elements;

namespace FENVOVEL.Android.Handlers;

/// <summary>
/// Handler used for the EDIXhtml
/// </summary>
public class ExtendedWebViewHandler : WebViewHandler
{
	static ExtendedWebViewHandler()
	{
		Mapper.AppendToMapping("WebViewClient", (handler, view) =>
		{
			if (handler is ExtendedWebViewHandler extendedHandler)
				handler.PlatformView.SetWebViewClient(new ExtendedWebViewClient(handler.VirtualView as CustomWebView, extendedHandler));
		});
	}
}
