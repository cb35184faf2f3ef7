/*
 * Exposes methods to page JavaScript for the web view renderers and forwards each call to the
 * Forms element behind the renderer. PostCountry runs the world map's country-tapped command with
 * the country name. CarouselNavigation runs the carousel web view's previous or next command.
 * TableScroll and BodyScroll turn the surrounding carousel's swiping off and on again. Each call
 * does nothing when the element is not of the expected type.
 */
using System;
using Android.Webkit;
using CarouselView.FormsPlugin.Abstractions;
using Java.Interop;
using FENVOVEL.Elements;
using Xamarin.Forms.Platform.Android;

namespace FENVOVEL.Droid.Utils
{
    public class WebViewJavascriptInterface : Java.Lang.Object
    {
        private readonly WebViewRenderer _webViewCustomRenderer;

        public WebViewJavascriptInterface(WebViewRenderer webViewCustomRenderer)
        {
            _webViewCustomRenderer = webViewCustomRenderer;
        }

        /// <summary>
        /// The two attributes make the method callable from script. Android runs such calls on a
        /// WebView thread, not on the UI thread.
        /// </summary>
        [JavascriptInterface]
        [Export]
        public void PostCountry(string countryName)
        {
            if (_webViewCustomRenderer.Element is WorldMapWebView worldMapWebView)
            {
                if (worldMapWebView.CountryTappedCommand is { } command && command.CanExecute(countryName))
                {
                    command.Execute(countryName);
                }
            }
        }

        [JavascriptInterface]
        [Export]
        public void CarouselNavigation(string direction)
        {
            if (_webViewCustomRenderer.Element is CarouselWebView carouselWebView)
            {
                // Any value other than exactly "previous" runs NextCommand.
                var command = direction == "previous" ? carouselWebView.PreviousCommand : carouselWebView.NextCommand;

                if (command != null && command.CanExecute(null))
                {
                    command.Execute(null);
                }
            }
        }

        [JavascriptInterface]
        [Export]
        public void TableScroll()
        {
            try
            {
                // The carousel is expected three parents above the web view. A missing parent
                // throws, and the catch below swallows it; any other ancestor type is ignored.
                var carouselControl = _webViewCustomRenderer.Element.Parent.Parent.Parent as CarouselViewControl;
                if (carouselControl != null)
                {
                    carouselControl.IsSwipeEnabled = false;
                }
            }
            catch (Exception)
            {
            }
        }

        [JavascriptInterface]
        [Export]
        public void BodyScroll()
        {
            try
            {
                var carouselControl = _webViewCustomRenderer.Element.Parent.Parent.Parent as CarouselViewControl;
                if (carouselControl != null)
                {
                    carouselControl.IsSwipeEnabled = true;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
