/*
 * Bridge object that page JavaScript calls to report a tapped country to the MAUI view behind the
 * given handler.
 */
using Android.Webkit;
using Java.Interop;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Handlers;
using FENVOVEL.Elements;

namespace FENVOVEL.Droid.Utils;

public class WebViewJavascriptInterface : Java.Lang.Object
{
    private readonly WebViewHandler _webViewCustomRenderer;
        
    public WebViewJavascriptInterface(WebViewHandler webViewCustomRenderer)
    {
        _webViewCustomRenderer = webViewCustomRenderer;
    }
        
    [Export, JavascriptInterface]
    public void PostCountry(string countryName)
    {
        // JavaScript interface calls arrive off the UI thread, so the command runs on the main
        // thread, and only for a WorldMapWebView whose command accepts the name.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            if (_webViewCustomRenderer.VirtualView is WorldMapWebView webView)
            {
                if (webView.CountryTappedCommand is { } command && command.CanExecute(countryName))
                {
                    command.Execute(countryName);
                }
            }
        });
    }
}
