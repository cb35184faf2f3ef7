/*
 * Shows an HTML fragment inside the control's web view and keeps its colour theme in step with the
 * app setting. CreateHtmlWebViewSource rewrites the headings and tables in the fragment, then
 * wraps it in a full page. That page carries a data-theme attribute, a Content-Security-Policy
 * meta tag, the Default.css stylesheet and the embedded theme script. A changed Html value is
 * built into Source, and a binding-context change builds it straight into webView.Source. A
 * "ThemeChanged" message re-reads the theme through GetCurrentTheme and calls updateTheme inside
 * the loaded page, so the page is not rebuilt.
 */
using BraroNix.Logging;
using CommunityToolkit.Mvvm.Messaging;
using FENVOVEL.Elements;
using FENVOVEL.Utils;

[assembly: XmlnsDefinition("FENVOVEL.Controls", "FENVOVEL.Controls")]

namespace FENVOVEL.Controls;

public partial class WebViewControl : ContentView
{
    public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(HtmlWebViewSource), typeof(WebViewControl), null);

    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(WebViewControl), default(string));

    public static readonly BindableProperty HtmlProperty = BindableProperty.Create(nameof(Html), typeof(string), typeof(WebViewControl), null, propertyChanged: OnHtmlChanged);

    public static readonly BindableProperty DynamicHeightProperty = BindableProperty.Create(nameof(DynamicHeight), typeof(bool), typeof(WebViewControl), null);

    /// <summary>
    /// Defaults to true, so the control counts as visible unless a binding says otherwise.
    /// </summary>
    public static readonly BindableProperty ShouldBeVisibleProperty = BindableProperty.Create(nameof(ShouldBeVisible), typeof(bool), typeof(WebViewControl), defaultValue: true);


    public WebViewControl()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        if (Html != null)
        {
            webView.Source = CreateHtmlWebViewSource(Html);
        }


        // The weak registration keeps the messenger from holding the control alive. The handler
        // ignores the string payload and reads the theme from settings again.
        WeakReferenceMessenger.Default.Register<string, string>(this, "ThemeChanged", (_, sender) =>
        {
            if (webView != null)
            {
                // Always trigger a content update when the theme is changed
                webView.Eval($"updateTheme('{GetCurrentTheme()}');");
            }
            
        });
    }

    public HtmlWebViewSource Source
    {
        get => (HtmlWebViewSource)GetValue(SourceProperty);
        set => SetValue(SourceProperty, value);
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string Html
    {
        get => (string)GetValue(HtmlProperty);
        set => SetValue(HtmlProperty, value);
    }

    public bool DynamicHeight
    {
        get => (bool)GetValue(DynamicHeightProperty);
        set => SetValue(DynamicHeightProperty, value);
    }

    public bool ShouldBeVisible
    {
        get => (bool)GetValue(ShouldBeVisibleProperty);
        set => SetValue(ShouldBeVisibleProperty, value);
    }

    /// <summary>
    /// By the time this runs, control.Html already holds newValue. A null or empty value passes the
    /// check without effect, so the previous Source stays in place.
    /// </summary>
    private static void OnHtmlChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = bindable as WebViewControl;

        if (!string.IsNullOrEmpty(control.Html))
        {
            control.Html = (string)newValue;

            control.Source = control.CreateHtmlWebViewSource(control.Html);
        }
    }

    private HtmlWebViewSource CreateHtmlWebViewSource(string bodyHtml)
    {
        var script = GetScript("theme");

        // Headings after the first get a spacer rule before them. Every closing heading then gets
        // a rule after it.
        bodyHtml = bodyHtml.ReplaceAllButFirst("<h1>", "<hr aria-hidden='true' class='spacer'/> <h1>");
        bodyHtml = bodyHtml.Replace("</h1>", "</h1> <hr aria-hidden='true'>");
        // Only the exact text "<table>" matches. For example, "<table>x</table>" becomes "<div
        // class="scrollcontainer"> <table>x</table></div>".
        bodyHtml = bodyHtml.Replace("<table>", "<div class=\"scrollcontainer\"> <table>");
        bodyHtml = bodyHtml.Replace("</table>", "</table></div>");

        // Android uses a different formula to calculate HeightRequest for the WebView
        // so our Android-specific handler needs to know whether or not the embedded HTML document
        // contains a <table> element.
        if (DeviceInfo.Platform == DevicePlatform.Android && bodyHtml.Contains("<table>"))
        {
            webView.HasTable = true;
        }

        // The script is placed after the body. The script-src policy admits only inline script
        // whose SHA-256 matches the listed hash.
        var htmlWebViewSource = new HtmlWebViewSource
        {
            Html = $@"<html data-theme=""{GetCurrentTheme()}"">
                            <head>
                                <meta charset='UTF-8'>
                                <meta name='viewport' content='width=device-width, initial-scale=1.0, user-scalable=no'>
                                {/*jJBtyuSaIVqzf/wQ8RJlpoI2+WXwU/0+n67037cnZLU=*/"<meta http-equiv=\"Content-Security-Policy\" content=\"script-src 'sha256-jJBtyuSaIVqzf/wQ8RJlpoI2+WXwU/0+n67037cnZLU='; style-src 'self'; object-src 'none'\">"}
                                <link rel='stylesheet' type='text/css' href='Default.css'>
                            </head>
                            <body>
                                {bodyHtml}
                            </body>
                                {script}
                        </html>
                        "
        };

        return htmlWebViewSource;
    }

    private string GetCurrentTheme()
    {
        var theme = App.Services.GetRequiredService<Services.Interfaces.ISettingsService>().ThemeSelected;

        // Default follows the system theme, so a dark device gives "dark". Any setting other than
        // Dark or Default gives "light".
        var currentTheme = theme switch
        {
            Models.Enums.ThemeType.Dark => "dark",

            Models.Enums.ThemeType.Default => AppInfo.RequestedTheme == AppTheme.Dark ? "dark" : "light",

            _ => "light"
        };

        return currentTheme;
    }

    private string GetScript(string filename)
    {
        var path = $@"Javascript\{filename}.js";

        try
        {
            return ResourceLoader.GetAsString(path);
        }
        catch (Exception ex)
        {
            // A failed load is logged rather than rethrown. The empty string returned below lets
            // the page build without the theme script.
            BraroNix.Logging.Logging.Log(BraroNix.Logging.LogLevel.Error, $"Failed loading embedded file {path}, exception: {ex.Message}");
        }

        return string.Empty;
    }
}
