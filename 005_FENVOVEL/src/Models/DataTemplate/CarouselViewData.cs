using BraroNix.Logging;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils;
using Microsoft.Maui.Devices;

namespace FENVOVEL.Models.DataTemplate;

/// <summary>
/// Slide of the carousel, rendered as a full themed HTML page in a web view.
/// </summary>
public class CarouselViewData : IDataTemplate
{
    public string Html { get; set; }

    public string Title { get; set; }

    public bool HideTitle { get; set; }

    public string ShareUrl { get; set; }

    /// <summary>
    /// Rebuilt on every read, so the theme and scripts are read again each time.
    /// </summary>
    public HtmlWebViewSource WebViewSource => CreateHtmlWebViewSource(Html, HideTitle);

    #region Private Methods

    private HtmlWebViewSource CreateHtmlWebViewSource(string bodyHtml, bool hideTitle)
    {
        string headerHtml = hideTitle ? string.Empty : $"<h1>{Title}</h1> <hr aria-hidden='true' class='spacer'/>";
        string theme = GetCurrentTheme();
        string carouselInitScript = GetScript("carouselwebview");
        string themeScript = GetScript("theme");
        string platform = DeviceInfo.Platform.ToString().ToLower();

        // Every heading after the first gets a spacer rule before it, so blocks are separated but
        // the page does not start with one.
        bodyHtml = bodyHtml.ReplaceAllButFirst("<h1>", "<hr aria-hidden='true' class='spacer'/> <h1>");
        bodyHtml = bodyHtml.Replace("</h1>", "</h1> <hr aria-hidden='true'>");
        // Tables are wrapped in a scroll container so wide tables scroll instead of widening the
        // page.
        bodyHtml = bodyHtml.Replace("<table>", "<div class=\"scrollcontainer\"> <table>")
                           .Replace("</table>", "</table></div>");

        string linebreak = "";
        // Extra break on Android only, placed between the header and the body.
        if (DeviceInfo.Platform == DevicePlatform.Android)
        {
            linebreak = "<br>";
        }

        // Set the HTML to the web view which shows the slide content of the carouselView
        var htmlWebViewSource = new HtmlWebViewSource
        {
            Html = $"<html data-theme=\"{theme}\" data-os=\"{platform}\">" +
                            @"<head>" +
                            @"<meta charset='UTF-8'>
                                <meta name='viewport' content='width=device-width, initial-scale=1.0, user-scalable=no'>" +
                                // script-src <hash-first-inline-script> <hash-second-inline-script>
                                // hashes need to be updated when inline scripts are changed. See Resources/Javascript/*webview.js file
                                // Style-src is set to only Default.css, but since the JS exist in inline scripts, it is needed to
                                // set to self. The interactions with the JS do not change any css so it does not hurt the security.
                                "<meta http-equiv=\"Content-Security-Policy\" content=\"script-src 'sha256-bJKjrbWJCMHZn2rO/isIx1hXssCdd2/NDM96Taaccfc=' 'sha256-jJBtyuSaIVqzf/wQ8RJlpoI2+WXwU/0+n67037cnZLU='; style-src 'self'; object-src 'none'\">" +
                                "<link rel='stylesheet' type='text/css' href='Default.css'>" +
                           "</head>" +
                           "<body>" +
                                $"{headerHtml}" +
                                $"{linebreak}" +
                                $"{bodyHtml}" +
                           "</body>" +
                            $"{carouselInitScript}" +
                            $"{themeScript}" +
                         "</html>"
        };

        return htmlWebViewSource;
    }

    /// <summary>
    /// Gets the current theme based on the setting and current system theme. Defaults to light theme.
    /// </summary>
    /// <returns>Theme as string. 'Dark' or 'Light'</returns>
    private static string GetCurrentTheme()
    {
        // get the settings service and check the saved userinput. If it is
        // default, check the system theme within the app.
        ThemeType themeType = App.Services.GetRequiredService<ISettingsService>().GetThemeType();
        // Unknown or light settings fall back to light; Default follows the system theme.
        string theme = themeType switch
        {
            ThemeType.Dark => "dark",
            ThemeType.Default => AppInfo.RequestedTheme == AppTheme.Dark ? "dark" : "light",
            _ => "light",
        };

        return theme;
    }

    private static string GetScript(string filename)
    {
        string path = @"Javascript\" + filename + ".js";
        // Read javascript for carousel webview
        try
        {
            return ResourceLoader.GetAsString($"{path}");
        }
        catch (Exception exception)
        {
            Logging.Log(LogLevel.Error,
                        $"Failed loading embedded file {path}, exception: {exception.Message}");
        }

        // A missing script gives an empty string, so the page still renders without that script.
        return string.Empty;
    }
    #endregion Private Methods
}
