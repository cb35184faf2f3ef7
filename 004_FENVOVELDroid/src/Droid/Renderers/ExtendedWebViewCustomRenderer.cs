/*
 * Configures Android's native WebView when a CustomWebView element is attached. If the app theme
 * is dark and the feature is supported, it turns on forced dark mode. It registers a JavaScript
 * bridge under one shared name and installs a client built from the element. On detach, the bridge
 * and client are removed. Any exception during this is swallowed.
 */
#region Using Directives

using Android.Content;
using Android.Webkit;
using AndroidX.WebKit;
using FENVOVEL.Droid.Utils;
using FENVOVEL.Elements;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

#endregion

namespace Droid.Renderers
{
    public class ExtendedWebViewCustomRenderer : WebViewRenderer
    {
        private Android.Webkit.WebView _webView;
        /// <summary>
        /// Pages reach the bridge object as window.CSharp; adding and removing use this one name so
        /// they stay paired.
        /// </summary>
        private readonly string _messageHandlerName = "CSharp";

        public ExtendedWebViewCustomRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            try
            {
                base.OnElementChanged(e);

                _webView = Control;

                if (e.OldElement != null)
                {
                    Control.RemoveJavascriptInterface(_messageHandlerName);
                    Control?.SetWebViewClient(null);
                }

                if (e.NewElement != null)
                {
                    if (e.NewElement is CustomWebView customWebView)
                    {
                        // Preferring the web theme lets a page's own dark styles win over
                        // automatic darkening.
                        if (Xamarin.Forms.Application.Current.RequestedTheme == OSAppTheme.Dark && WebViewFeature.IsFeatureSupported("FORCE_DARK_STRATEGY"))
                        {
                            WebSettingsCompat.SetForceDarkStrategy(_webView.Settings, WebSettingsCompat.DarkStrategyPreferWebThemeOverUserAgentDarkening);
                            WebSettingsCompat.SetForceDark(_webView.Settings, WebSettingsCompat.ForceDarkOn);
                        }

                        _webView.AddJavascriptInterface(new WebViewJavascriptInterface(this), _messageHandlerName);
                        _webView.SetWebViewClient(new ExtendedWebViewClient(customWebView));

                        _webView.Focusable = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
