/*
 * A WebView client for CustomWebView elements that sizes fixed-height views to their content and
 * sends every link to the app's hyperlink service instead of loading it. When a page finishes and
 * DynamicHeight is off, it waits 150 ms, reads document.body.scrollHeight and uses that value as
 * HeightRequest. If the value does not parse, it falls back to the native ContentHeight. Both
 * ShouldOverrideUrlLoading overloads start the hyperlink handling in the background and return
 * true, so the WebView itself never navigates.
 */
using System;
using System.Threading.Tasks;
using BraroNix.Analytics;
using BraroNix.Extensions;
using Android.Webkit;
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Elements;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.Droid.Utils
{
    public class ExtendedWebViewClient : WebViewClient
    {
        public ExtendedWebViewClient(CustomWebView webView)
        {
            _extendedWebview = webView;
        }

        public async override void OnPageFinished(WebView? view, string url)
        {
            try
            {
                _webView = view;

                if (_extendedWebview != null)
                {
                    if (!_extendedWebview.DynamicHeight)
                    {
                        //Give some extra time to load in on slower or limited resource devices
                        await Task.Delay(150);

                        // The script result arrives as a string. For example, "842" sets
                        // HeightRequest to 842, while null or non-numeric text takes the
                        // ContentHeight branch.
                        if (double.TryParse(await _extendedWebview.EvaluateJavaScriptAsync("(function(){return document.body.scrollHeight;})()"), out var result))
                        {
                            _extendedWebview.HeightRequest = result;
                        }
                        else
                        {
                            _extendedWebview.HeightRequest = _webView!.ContentHeight;
                        }
                    }
                }

                base.OnPageFinished(view, url);
            }
            catch (Exception ex)
            {
                Analytics.TrackHandledException(ex);
            }
        }

        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            try
            {
                App.Services.GetRequiredService<IHyperlinkService>()
                     .HandleHyperlinkAsync(request.Url.ToString()).RunInBackground();
            }
            catch (Exception ex)
            {
                Analytics.TrackHandledException(ex);
            }

            // True is returned even when resolving the service fails, so the link is dropped
            // rather than loaded in the WebView.
            return true;
        }

        [Obsolete]
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            try
            {
                App.Services.GetRequiredService<IHyperlinkService>()
                    .HandleHyperlinkAsync(url).RunInBackground();
            }
            catch (Exception ex)
            {
                Analytics.TrackHandledException(ex);
            }

            return true;
        }

        private WebView? _webView;
        private readonly CustomWebView _extendedWebview;
    }
}
