/*
 * A Xamarin.Forms view that wraps an HTML body fragment in a full themed page and shows it in a
 * web view. Setting Html runs OnHtmlChanged, which rebuilds Source through
 * CreateHtmlWebViewSource. That method adds an optional title, rewrites heading and table tags,
 * and injects two embedded scripts plus theme and platform attributes. On a binding context
 * change, the web view's source is rebuilt straight from Html, and a ThemeChanged message
 * subscription pushes the current theme into the loaded page. Both services come from App.Services
 * in the constructor, so they must be registered before any instance is created.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Elements;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
    public partial class CarouselWebViewControl : ContentView
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(HtmlWebViewSource), typeof(CarouselWebViewControl));

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(CarouselWebViewControl));

        public static readonly BindableProperty HideTitleProperty = BindableProperty.Create(nameof(HideTitle), typeof(bool), typeof(CarouselWebViewControl));

        public static readonly BindableProperty PreviousEnabledProperty = BindableProperty.Create(nameof(PreviousEnabled), typeof(bool), typeof(CarouselWebViewControl));

        /// <summary>
        /// Only this property has a change callback, so only Html changes rebuild Source; changing
        /// Title, HideTitle or DynamicHeight alone does not.
        /// </summary>
        public static readonly BindableProperty HtmlProperty = BindableProperty.Create(nameof(Html), typeof(string), typeof(CarouselWebViewControl), propertyChanged: OnHtmlChanged);

        public static readonly BindableProperty DynamicHeightProperty = BindableProperty.Create(nameof(DynamicHeight), typeof(bool), typeof(CarouselWebViewControl));

        public static readonly BindableProperty LeftEnabledProperty = BindableProperty.Create(nameof(LeftEnabled), typeof(bool), typeof(CarouselWebViewControl));

        public static readonly BindableProperty RightEnabledProperty = BindableProperty.Create(nameof(RightEnabled), typeof(bool), typeof(CarouselWebViewControl));

        public static readonly BindableProperty ShareUrlProperty = BindableProperty.Create(nameof(ShareUrl), typeof(string), typeof(CarouselWebViewControl));

        /// <summary>
        /// Defaults to 0 and binds two-way by default, so a bound view model both drives and
        /// receives the position.
        /// </summary>
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselWebViewControl), defaultValue: 0, defaultBindingMode: BindingMode.TwoWay);

        private ITranslationService translationService;
        private ISettingsService settingsService;

        /// <summary>
        /// Constructor
        /// </summary>
        public CarouselWebViewControl()
        {
            // This must run first, because it creates the named webView element that later methods
            // reach.
            this.InitializeComponent();
            // GetRequiredService throws if the service is not registered, so a missing
            // registration fails at construction rather than at first use.
            this.TranslationService = App.Services.GetRequiredService<ITranslationService>();
            this.SettingService = App.Services.GetRequiredService<ISettingsService>();
        }

        /// <summary>
        /// Translation provider
        /// </summary>
        public ITranslationService TranslationService
        {
            get => this.translationService;
            private set
            {
                // The equality guard skips PropertyChanged when the same instance is assigned
                // again.
                if (Equals(this.translationService, value))
                {
                    return;
                }

                this.translationService = value;
                this.OnPropertyChanged();
            }
        }

        public ISettingsService SettingService
        {
            get => this.settingsService;
            private set
            {
                if (Equals(this.settingsService, value))
                {
                    return;
                }

                this.settingsService = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// This rebuilds webView.Source from the current Html, using the current Title, HideTitle
        /// and DynamicHeight, whenever a new binding context arrives; a null Html keeps the
        /// existing source.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (this.Html != null)
            {
                this.webView.Source = this.CreateHtmlWebViewSource(this.Html, this.HideTitle);
            }

            // The handler ignores the message sender and re-reads the theme from settings, so the
            // settings must already hold the new value when the message is sent.
            MessagingCenter.Subscribe<string>(this, "ThemeChanged", (sender) =>
            {
                if (this.webView != null)
                {
                    // This calls updateTheme in the already loaded page with 'dark' or 'light', so
                    // the page restyles without rebuilding its HTML.
                    this.webView.Eval($"updateTheme('{this.GetCurrentTheme()}');");
                }
            });
        }

        /// <summary>
        /// Gets or sets the source
        /// </summary>
        public HtmlWebViewSource Source
        {
            get => (HtmlWebViewSource)this.GetValue(SourceProperty);
            set
            {
                if (Equals(this.Source, value))
                {
                    return;
                }

                this.SetValue(SourceProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the title
        /// </summary>
        public string Title
        {
            get => (string)this.GetValue(TitleProperty);
            set
            {
                // Ordinal comparison is case-sensitive, so changing "Help" to "help" counts as a
                // change and is stored.
                if (string.Equals(this.Title, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.SetValue(TitleProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Hide the title
        /// </summary>
        public bool HideTitle
        {
            get => (bool)this.GetValue(HideTitleProperty);
            set
            {
                if (this.HideTitle == value)
                {
                    return;
                }

                this.SetValue(HideTitleProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Is the previous button enabled
        /// </summary>
        public bool PreviousEnabled
        {
            get => (bool)this.GetValue(PreviousEnabledProperty);
            set
            {
                if (this.PreviousEnabled == value)
                {
                    return;
                }

                this.SetValue(PreviousEnabledProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the html
        /// </summary>
        public string Html
        {
            get => (string)this.GetValue(HtmlProperty);
            set
            {
                // Assigning an equal string returns here, so OnHtmlChanged does not run and Source
                // is not rebuilt.
                if (string.Equals(this.Html, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.SetValue(HtmlProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Does the webview have hwo to resize
        /// </summary>
        public bool DynamicHeight
        {
            get => (bool)this.GetValue(DynamicHeightProperty);
            set
            {
                if (this.DynamicHeight == value)
                {
                    return;
                }

                this.SetValue(DynamicHeightProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Flip left enabled
        /// </summary>
        public bool LeftEnabled
        {
            get => (bool)this.GetValue(LeftEnabledProperty);
            set
            {
                if (this.LeftEnabled == value)
                {
                    return;
                }

                this.SetValue(LeftEnabledProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Flip right enabled
        /// </summary>
        public bool RightEnabled
        {
            get => (bool)this.GetValue(RightEnabledProperty);
            set
            {
                if (this.RightEnabled == value)
                {
                    return;
                }

                this.SetValue(RightEnabledProperty, value);
                this.OnPropertyChanged();
            }
        }

        public int Position
        {
            get => (int)this.GetValue(PositionProperty);
            set
            {
                if (this.Position == value)
                {
                    return;
                }

                this.SetValue(PositionProperty, value);
                this.OnPropertyChanged();
            }
        }

        public string ShareUrl
        {
            get => (string)this.GetValue(ShareUrlProperty);
            set
            {
                if (string.Equals(this.ShareUrl, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.SetValue(ShareUrlProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// When the callback runs, the property already holds newValue. A null or empty value skips
        /// the rebuild and leaves the previous Source in place.
        /// </summary>
        private static void OnHtmlChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var element = bindable as CarouselWebViewControl;
            if (!string.IsNullOrEmpty(element.Html))
            {
                element.Html = (string)newValue;
                element.Source = element.CreateHtmlWebViewSource(element.Html, element.HideTitle);
            }
        }

        /// <summary>
        /// Creates the webview source
        /// </summary>
        /// <param name="bodyHtml">body html</param>
        /// <param name="hideTitle">indicate if the title needs to be hid</param>
        /// <returns>HtmlWebViewSource</returns>
        private HtmlWebViewSource CreateHtmlWebViewSource(string bodyHtml, bool hideTitle)
        {
            // If Title is "Help" and hideTitle is false, the page gets "<h1>Help</h1>" followed by
            // a spacer rule. The title string is separate from bodyHtml, so the heading rewrites
            // below never touch it.
            string title = hideTitle ? string.Empty : $"<h1>{this.Title}</h1> <hr aria-hidden='true' class='spacer'/>";
            string currentTheme = this.GetCurrentTheme();

            // A script that fails to load comes back as an empty string, so the page is still
            // built, just without that script.
            string videoJavascript = this.GetScript("carouselwebview");
            string themeJavascript = this.GetScript("theme");

            // This gives a lowercase platform name such as "android" or "ios" for the data-os
            // attribute, so styles and scripts can branch per platform.
            string os = DeviceInfo.Platform.ToString().ToLower();

            // Replace each H1 but the first with a hr and an H1, since the standard table isn't working for whatever reason
            bodyHtml = bodyHtml.ReplaceAllButFirst("<h1>", "<hr aria-hidden='true' class='spacer'/> <h1>");
            // For the body "<h1>A</h1><p>x</p><h1>B</h1>", the first heading keeps no spacer, the
            // second gets a spacer rule before it, and every closing tag gains a rule after it.
            // Matching is exact and case-sensitive, so "<H1>" or "<h1 class='x'>" is left as is.
            bodyHtml = bodyHtml.Replace("</h1>", "</h1> <hr aria-hidden='true'>");

            // Replace each table element with a scrollable table container
            bodyHtml = bodyHtml.Replace("<table>", "<div class=\"scrollcontainer\"> <table>");
            // Only the bare "<table>" tag is wrapped; a table tag with attributes keeps no scroll
            // container, while its "</table>" still gains a closing div.
            bodyHtml = bodyHtml.Replace("</table>", "</table></div>");

            // Android hack: WebView doesn't seem to read the margin tag above taking spacing above images, so we hack the spacing using br tags
            string androidSpacing = string.Empty;
            // The break is added only on Android; on other platforms the placeholder line in the
            // page stays empty.
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                androidSpacing = "<br>";
            }

            // Create webview
            var webViewSource = new HtmlWebViewSource();
            // When DynamicHeight is true, class 'dynamic' goes on both html and body. The
            // Content-Security-Policy lets inline scripts run only if their hashes match, so any
            // edit to the embedded JavaScript files blocks them until the hashes here are updated.
            // The scripts sit after the body, so the body's elements exist when they run.
            webViewSource.Html = $"<html {(this.DynamicHeight ? "class='dynamic'" : string.Empty)} data-theme=\"{currentTheme}\" data-os=\"{os}\">\n" +
                "                            <head>\n" +
                "                                <meta charset='UTF-8'>\n" +
                "                                <meta name='viewport' content='width=device-width, initial-scale=1.0, user-scalable=no'>\n" +
                "                                <meta http-equiv=\"Content-Security-Policy\" content=\"script-src 'sha256-bJKjrbWJCMHZn2rO/isIx1hXssCdd2/NDM96Taaccfc=' 'sha256-jJBtyuSaIVqzf/wQ8RJlpoI2+WXwU/0+n67037cnZLU='; style-src 'self'; object-src 'none'\">\n" +
                "                                <link rel='stylesheet' type='text/css' href='Default.css'>\n" +
                "                            </head>\n" +
                $"                            <body {(this.DynamicHeight ? "class='dynamic'" : string.Empty)}>\n" +
                $"                                {title}\n" +
                $"                                {androidSpacing}\n" +
                $"                                {bodyHtml}\n" +
                "                            </body>\n" +
                $"                            {videoJavascript}\n" +
                $"                            {themeJavascript}\n" +
                "                        </html>";

            return webViewSource;
        }

        /// <summary>Returns the current theme</summary>
        /// <returns>The current theme</returns>
        private string GetCurrentTheme()
        {
            // ThemeType.System follows the device's requested theme, and Dark always gives "dark";
            // every other setting, including Light, falls to "light".
            var themeSetting = this.SettingService.GetThemeType();

            return themeSetting switch
            {
                ThemeType.System => AppInfo.RequestedTheme == AppTheme.Dark ? "dark" : "light",
                ThemeType.Dark => "dark",
                _ => "light",
            };
        }

        private string GetScript(string filename)
        {
            // For example, "theme" resolves to the embedded resource
            // "FENVOVEL.Resources.Javascript.theme.js".
            string filePath = $"{nameof(FENVOVEL)}.Resources.Javascript.{filename}.js";
            try
            {
                // The resource name must match the embedded file's namespace path exactly, or this
                // throws and the catch below takes over.
                return ResourceLoader.GetAsString(filePath);
            }
            catch (Exception ex)
            {
                // A load failure is logged and not rethrown, so a missing script degrades the page
                // rather than crashing the control.
                BraroNix.Logging.Logging.Log(BraroNix.Logging.LogLevel.Error, $"Failed loading embedded file {filePath}, exception: {ex.Message}");
            }

            return string.Empty;
        }
    }
}
