/*
 * Renders an HTML fragment inside a web view and keeps it in step with the app's colour theme.
 * When Html is set, or the binding context changes while Html is present, CreateHtmlWebViewSource
 * wraps the fragment in a full page. That page adds an optional title heading, spacer rules around
 * headings, scrollable wrappers around tables, the stylesheet link and an embedded theme script.
 * The page's data-theme attribute comes from GetCurrentTheme, which reads the settings service.
 * After a binding context change the control also listens for a "ThemeChanged" message and calls
 * the page's updateTheme function, so an open page changes colours without being rebuilt.
 */
using BraroNix.Logging;
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FENVOVEL.Controls
{
    public partial class WebViewControl : ContentView
    {
        #region fields

        public static readonly BindableProperty SourceProperty = BindableProperty.Create(
            "Source",
            typeof(HtmlWebViewSource),
            typeof(WebViewControl));

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            "Title",
            typeof(string),
            typeof(WebViewControl));

        public static readonly BindableProperty HideTitleProperty = BindableProperty.Create(
            "HideTitle",
            typeof(bool),
            typeof(WebViewControl));

        public static readonly BindableProperty HtmlProperty = BindableProperty.Create(
            "Html",
            typeof(string),
            typeof(WebViewControl),
            propertyChanged: OnHtmlChanged);

        public static readonly BindableProperty DynamicHeightProperty = BindableProperty.Create(
           "DynamicHeight",
           typeof(bool),
           typeof(WebViewControl));

        #endregion fields

        public WebViewControl()
        {
            InitializeComponent();
        }

        #region methods

        /// <summary>
        /// Html is applied directly to webView here rather than through Source, so a fragment set
        /// before binding is rendered. The message subscription is registered afterwards, keyed to
        /// this control.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (this.Html != null)
            {
                webView.Source = CreateHtmlWebViewSource(Html, HideTitle);
            }

            MessagingCenter.Subscribe<string>(
                this,
                "ThemeChanged",
                (sender) =>
                {
                    if (webView != null)
                    {
                        // GetCurrentTheme returns only "dark" or "light", and that word becomes
                        // the quoted argument of the page's updateTheme call.
                        webView.Eval($"updateTheme('{GetCurrentTheme()}');");
                    }
                });
        }

        #endregion methods

        #region properties

        /// <summary>
        /// Each wrapper property skips SetValue when the value is unchanged, then raises
        /// PropertyChanged with its own property name.
        /// </summary>
        public HtmlWebViewSource Source
        {
            get => (HtmlWebViewSource)GetValue(SourceProperty);
            set
            {
                if (Equals(this.Source, value))
                {
                    return;
                }

                SetValue(SourceProperty, value);
                OnPropertyChanged();
            }
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set
            {
                if (Equals(this.Title, value))
                {
                    return;
                }

                SetValue(TitleProperty, value);
                OnPropertyChanged();
            }
        }

        public bool HideTitle
        {
            get => (bool)GetValue(HideTitleProperty);
            set
            {
                if (this.HideTitle == value)
                {
                    return;
                }

                SetValue(HideTitleProperty, value);
                OnPropertyChanged();
            }
        }

        public string Html
        {
            get => (string)GetValue(HtmlProperty);
            set
            {
                if (Equals(Html, value))
                {
                    return;
                }

                SetValue(HtmlProperty, value);
                OnPropertyChanged();
            }
        }

        public bool DynamicHeight
        {
            get => (bool)GetValue(DynamicHeightProperty);
            set
            {
                if (this.DynamicHeight == value)
                {
                    return;
                }

                SetValue(DynamicHeightProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Runs after HtmlProperty already holds newValue. A null or empty Html leaves Source as it
        /// was, while a non-empty value rebuilds Source using the current HideTitle. Assigning
        /// c.Html here matches the stored value, so that setter returns early.
        /// </summary>
        private static void OnHtmlChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var c = bindable as WebViewControl;
            if (!string.IsNullOrEmpty(c.Html))
            {
                c.Html = (string)newValue;
                c.Source = c.CreateHtmlWebViewSource(c.Html, c.HideTitle);
            }
        }

        /// <summary>
        /// Title, HideTitle and DynamicHeight are read only when the page is built, so later
        /// changes to them show up only after Html or the binding context changes again.
        /// </summary>
        private HtmlWebViewSource CreateHtmlWebViewSource(string bodyHtml, bool hideTitle)
        {
            // With hideTitle false and Title "Help", the page body starts with <h1>Help</h1>
            // followed by a spacer rule.
            var htmlTitle = hideTitle ? string.Empty : "<h1>" + Title + "</h1> <hr aria-hidden='true' class='spacer'/>";
            var theme = GetScript("theme");
            bodyHtml = bodyHtml.ReplaceAllButFirst("<h1>", "<hr aria-hidden='true' class='spacer'/> <h1>");
            // This runs after the first-heading step, so every closing heading gets a rule after
            // it. For example, "<h1>A</h1>" becomes "<h1>A</h1> <hr aria-hidden='true'>".
            bodyHtml = bodyHtml.Replace("</h1>", "</h1> <hr aria-hidden='true'>");
            // Only the literal tag "<table>", with no attributes, is matched and wrapped in the
            // scrollcontainer div.
            bodyHtml = bodyHtml.Replace("<table>", "<div class=\"scrollcontainer\"> <table>");
            bodyHtml = bodyHtml.Replace("</table>", "</table></div>");

            // The wrapping keeps the literal "<table>" text, so this check still finds the same
            // tables after the replacements.
            if (DeviceInfo.Platform == DevicePlatform.Android && bodyHtml.Contains("<table>"))
            {
                webView.HasTable = true;
            }

            // The Content-Security-Policy allows scripts only by hash, so the inlined theme script
            // runs only while its content matches that hash. Editing theme.js means updating the
            // hash too. The 'dynamic' class goes on both html and body when DynamicHeight is true.
            var source = new HtmlWebViewSource
            {
                Html = $@"<html {(this.DynamicHeight ? "class='dynamic'" : string.Empty)} data-theme=""{GetCurrentTheme()}"">
                            <head>
                                <meta charset='UTF-8'>
                                <meta name='viewport' content='width=device-width, initial-scale=1.0, user-scalable=no'>
                                <meta http-equiv=""Content-Security-Policy"" content=""script-src 'sha256-jJBtyuSaIVqzf/wQ8RJlpoI2+WXwU/0+n67037cnZLU='; style-src 'self'; object-src 'none'"">
                                <link rel='stylesheet' type='text/css' href='Default.css'>
                            </head>
                            <body {(this.DynamicHeight ? "class='dynamic'" : string.Empty)}>
                                {htmlTitle}
                                {bodyHtml}
                            </body>
                                {theme}
                        </html>
                        ",
            };

            return source;
        }

        /// <summary>
        /// System follows the device's requested theme, where anything other than Dark maps to
        /// "light". The Dark setting gives "dark", and every other setting falls through to
        /// "light".
        /// </summary>
        private string GetCurrentTheme()
        {
            var settingsService = App.Services.GetRequiredService<ISettingsService>();

            switch (settingsService.ThemeSelected)
            {
                case ThemeType.System:
                    return AppInfo.RequestedTheme == AppTheme.Dark ? "dark" : "light";
                case ThemeType.Dark:
                    return "dark";
                default:
                    return "light";
            }
        }

        /// <summary>
        /// "theme" maps to the resource FENVOVEL.Resources.Javascript.theme.js. A load failure is
        /// logged and yields an empty string, so the page is built without the script instead of
        /// throwing.
        /// </summary>
        private string GetScript(string filename)
        {
            var resourceId = "FENVOVEL.Resources.Javascript." + filename + ".js";
            try
            {
                return ResourceLoader.GetAsString(resourceId);
            }
            catch (Exception ex)
            {
                Logging.Log(LogLevel.Error, $"Failed loading embedded file {resourceId}, exception: {ex.Message}");
            }

            return string.Empty;
        }

        #endregion methods
    }
}
