/*
 * Bridge object that page JavaScript calls to report a tapped country, which PostCountry hands to
 * the CountryTappedCommand of the renderer's current element.
 */
using Android.Webkit;
using Java.Interop;
using FENVOVEL.Droid.CustomRenderers;
using FENVOVEL.Elements;
using System;
using System.Windows.Input;
using Xamarin.Forms.Platform.Android;

namespace FENVOVEL.Droid.Utils
{
    public class WorldMapJavascriptInterface : Java.Lang.Object
    {
        readonly WebViewCustomRenderer _webViewCustomRenderer;
        public WorldMapJavascriptInterface(WebViewCustomRenderer webViewCustomRenderer)
        {
            _webViewCustomRenderer = webViewCustomRenderer;
        }

        [Export]
        [JavascriptInterface]
        public void PostCountry(string countryName)
        {
            ICommand cmd = ((WorldMapWebView)_webViewCustomRenderer.Element).CountryTappedCommand;
            // A null command or a false CanExecute drops the tap without any error.
            if (cmd?.CanExecute(countryName) == true)
            {
                cmd.Execute(countryName);
            }
        }
    }
}
