/*
 * Runs a fixed script in every page the WebView finishes loading: OnPageFinished does the base
 * handling, then evaluates the script given to the constructor and ignores its result.
 */
using Android.Webkit;

namespace FENVOVEL.Droid.Utils;

public class JavascriptWebViewClient : WebViewClient
{
    readonly string _javascript;
    
    public JavascriptWebViewClient(string javascript) {
        _javascript = javascript;
    }
    
    public override void OnPageFinished(Android.Webkit.WebView view, string url)
    {
        base.OnPageFinished(view, url);
        view.EvaluateJavascript(_javascript, null);
    }
}
