/*
 * Extends MAUI's Android WebView client for a CustomWebView. After each page load it can resize
 * the view to fit its content. It also intercepts link navigations and passes each URL to the
 * app's hyperlink service instead of letting the WebView load it.
 */
using Android.Graphics;
using Android.Webkit;
using BraroNix.Analytics;
using BraroNix.Extensions;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using FENVOVEL.Elements;

namespace FENVOVEL.Android.Utils;

public class ExtendedWebViewClient: MauiWebViewClient
{
    private readonly CustomWebView _extendedWebview;

    public ExtendedWebViewClient(CustomWebView webView, WebViewHandler handler): base(handler)
    {
        _extendedWebview = webView;
    }

    /// <summary>
    /// This is async void because it overrides a void callback. The try/catch keeps exceptions from
    /// the awaited script call out of the Android callback and reports them instead.
    /// </summary>
    public async override void OnPageFinished(global::Android.Webkit.WebView view, string url)
    {
        try
        {
            if (_extendedWebview != null && !_extendedWebview.DynamicHeight)
            {
                // Runs only when DynamicHeight is false. The script returns the body's scroll
                // height as text, so "1240" becomes a HeightRequest of 1240; a result that does
                // not parse falls back to the WebView's ContentHeight.
                var offsetHeight = await _extendedWebview.EvaluateJavaScriptAsync("(function(){return document.body.scrollHeight;})()");

                if (double.TryParse(offsetHeight, out var height))
                {
                    _extendedWebview.HeightRequest = height;
                }
                else
                {
                    _extendedWebview.HeightRequest = view.ContentHeight;
                }
            }

            base.OnPageFinished(view, url);
        }
        catch (Exception ex)
        {
            ex.TrackHandledException();
        }
    }
    
    /// <summary>
    /// Both overloads route to LoadUrl, which returns true in every path, so the WebView does not
    /// load the followed link itself.
    /// </summary>
    public override bool ShouldOverrideUrlLoading(global::Android.Webkit.WebView view, IWebResourceRequest request)
    {
        return LoadUrl(request.Url.ToString());
    }
    
    [Obsolete]
    public override bool ShouldOverrideUrlLoading(global::Android.Webkit.WebView view, string url)
    {
       return LoadUrl(url);
    }
    
    private bool LoadUrl(string url)
    {
        try
        {
            // The hyperlink service runs in the background and this method returns without waiting
            // for it. A failure to resolve the service lands in the catch, which still returns
            // true.
            App.Services.GetRequiredService<Services.Interfaces.IHyperlinkService>().HandleHyperlinkAsync(url).RunInBackground();
            return true;
        }
        catch (Exception ex)
        {
            ex.TrackHandledException();
        }

        return true;
    }
}
