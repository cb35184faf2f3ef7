/*
 * Runs one fixed script in each page the WebView finishes loading, after the base handling, and
 * discards the script's result.
 */
using Android.Webkit;

namespace FENVOVEL.Droid.Utils
{
    public class JavascriptWebViewClient : WebViewClient
    {
        private readonly string _javascript;

        public JavascriptWebViewClient(string javascript)
        {
            _javascript = javascript;
        }

        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);
            view.EvaluateJavascript(_javascript, null);
        }
    }
}
