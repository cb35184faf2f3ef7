/*
 * Opens a tapped link in the handler that fits its kind and then logs the click to analytics.
 * Either `HandleHyperlinkAsync` overload is the entry point; the string overload infers a kind
 * from the URL prefix and forwards to the `Hyperlink` overload. That overload dispatches to one
 * private `Use*Async` helper. Phone and email links first show a translated action sheet, and the
 * call or compose option appears only when the device reports a matching handler. Social links
 * fall back to the system browser when the app's scheme cannot be opened.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using FENVOVEL.Constants;
using FENVOVEL.Models;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.Services
{
    public class HyperlinkService : IHyperlinkService
    {
        private readonly IDialogService _dialogService;
        private readonly ITranslationService _translationService;
        private readonly IAnalyticsService _analyticsService;

        public HyperlinkService(IDialogService dialogService, ITranslationService translationService, IAnalyticsService analyticsService)
        {
            _dialogService = dialogService;
            _translationService = translationService;
            _analyticsService = analyticsService;
        }

        /// <summary>
        /// Exactly one helper runs per call, chosen by `HyperlinkType`, and the analytics event is
        /// sent only after that helper's task completes.
        /// </summary>
        public async Task HandleHyperlinkAsync(Hyperlink hyperlink)
        {
            switch (hyperlink.HyperlinkType)
            {
                case HyperlinkType.Email:
                    await UseEmailAsync(hyperlink.Url);
                    break;

                // Fax numbers are copied as given, with no `FormatPhoneNumber` step and no action
                // sheet.
                case HyperlinkType.Fax:
                    await UseClipboardAsync(hyperlink.Url);
                    break;

                case HyperlinkType.Phone:
                    await UsePhoneAsync(hyperlink.Url);
                    break;

                case HyperlinkType.ExternalMap:
                    // Coordinates are passed as nullable values, and `SubTitle` becomes the pin
                    // name shown in the map app.
                    await UseExternalMapAsync(hyperlink.Latitude, hyperlink.Longitude, hyperlink.SubTitle);
                    break;

                case HyperlinkType.Twitter:
                    await UseTwitterAsync(hyperlink.Url);
                    break;

                case HyperlinkType.WhatsApp:
                    await UseWhatsAppAsync(hyperlink.Url);
                    break;

                case HyperlinkType.Instagram:
                    await UseInstagramAsync(hyperlink.Url);
                    break;

                // `Website` and any other kind without its own case open in the browser.
                default:
                    await UseUrlAsync(hyperlink.Url);
                    break;
            }

            // Map links usually have no meaningful `Url`, so the subtitle identifies them in
            // analytics instead.
            var label = hyperlink.HyperlinkType != HyperlinkType.ExternalMap ? hyperlink.Url : hyperlink.SubTitle;

            // The label reads as "Name : value", for example "Phone : tel:0612345678".
            _analyticsService.TrackEvent("Externe links", "Geklikt op externe link", $"{Enum.GetName(typeof(HyperlinkType), hyperlink.HyperlinkType)} : {label}");
        }

        public async Task HandleHyperlinkAsync(string url)
        {
            // The prefixes are checked in order, and the first match wins. Instagram, fax and map
            // kinds are never inferred here, so such URLs are treated as websites. `url` must not
            // be null because `StartsWith` is called on it.
            var hyperlinkType = HyperlinkType.Website;
            // try to determine the type based on url
            if (url.StartsWith(AppSettingsConstants.PhoneUri))
            {
              hyperlinkType = HyperlinkType.Phone;
            }
            else if (url.StartsWith(AppSettingsConstants.EmailUri))
            {
                hyperlinkType = HyperlinkType.Email;
            }
            else if (url.StartsWith(AppSettingsConstants.TwitterUri))
            {
                hyperlinkType = HyperlinkType.Twitter;
            }
            else if (url.StartsWith(AppSettingsConstants.WhatsAppUri))
            {
                hyperlinkType = HyperlinkType.WhatsApp;
            }
            
            var hyperlink = new Hyperlink
            {
                HyperlinkType = hyperlinkType,
                Url = url
            };
            await HandleHyperlinkAsync(hyperlink);
        }

        /// <summary>
        /// `SystemPreferred` lets the platform pick an in-app browser view where one is available.
        /// </summary>
        private Task UseUrlAsync(string uri)
        {
            return Xamarin.Essentials.Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }

        private async Task UseExternalMapAsync(double? latitude, double? longitude, string name)
        {
            // When either coordinate is missing, nothing opens, but the caller still logs the
            // click.
            if (latitude != null && longitude != null)
            {
                var location = new Location(latitude.Value, longitude.Value);
                var options = new MapLaunchOptions { Name = name };

                await Map.OpenAsync(location, options);
            }
        }

        private async Task UseTwitterAsync(string twitter)
        {
            var uri = $"https://twitter.com/{twitter}";

            // This probes the app's registered scheme but then hands the https address to the
            // launcher, so the system decides which app receives it.
            if (await Xamarin.Essentials.Launcher.CanOpenAsync(AppSettingsConstants.TwitterUri))
            {
                await Xamarin.Essentials.Launcher.OpenAsync(uri);
            }
            else
            {
                // External app not installed
                await UseUrlAsync(uri);
            }
        }

        private async Task UseWhatsAppAsync(string number)
        {
            number = FormatPhoneNumber(number, true);
            if (await Xamarin.Essentials.Launcher.CanOpenAsync(AppSettingsConstants.WhatsAppUri))
            {
                await Xamarin.Essentials.Launcher.OpenAsync($"whatsapp://send?phone={number}");
            }
            else
            {
                // External app not installed, show bare url
                await UseUrlAsync($"https://wa.me/{number}");
            }
        }

        private async Task UseInstagramAsync(string instagram)
        {
            var uri = $"https://instagram.com/{instagram}";

            if (await Xamarin.Essentials.Launcher.CanOpenAsync(AppSettingsConstants.InstagramUri))
            {
                await Xamarin.Essentials.Launcher.OpenAsync(uri);
            }
            else
            {
                // External app not installed
                await UseUrlAsync(uri);
            }
        }

        private async Task UseEmailAsync(string email)
        {
            // This removes every "mailto:" occurrence, not only a leading one. A null address
            // stays null.
            email = email?.Replace("mailto:", "");

            var actionSheetTitle = _translationService.Translate("Generic_Choose_Title");
            var actionSheetCancel = _translationService.Translate("Generic_Cancel");
            var textEmail = _translationService.Translate("Hyperlink_Sheet_Choice_Email");
            var textCopy = _translationService.Translate("Hyperlink_Sheet_Choice_Copy");

            var actions = new System.Collections.Generic.List<string>();
            // The compose choice is offered only when some app handles the email scheme; copying
            // is always offered.
            if (await Xamarin.Essentials.Launcher.CanOpenAsync(AppSettingsConstants.EmailUri))
            {
                actions.Add(textEmail);
            }
            actions.Add(textCopy);

            var response = await _dialogService.ActionSheetAsync(actionSheetTitle, actionSheetCancel, null, actions.ToArray());

            // The answer is matched by its translated text. Cancel or dismissal matches neither
            // branch, so nothing happens.
            if (response == textEmail)
            {
                // The subject and body are left empty, and the address is the only recipient.
                await Xamarin.Essentials.Email.ComposeAsync(null, null, email);
            }
            else if (response == textCopy)
            {
                await UseClipboardAsync(email);
            }
        }

        private async Task UsePhoneAsync(string number)
        {
            // Formatting happens before the sheet, so both the dialer and the clipboard receive
            // the normalised number.
            number = FormatPhoneNumber(number);

            var actionSheetTitle = _translationService.Translate("Generic_Choose_Title");
            var actionSheetCancel = _translationService.Translate("Generic_Cancel");
            var textCall = _translationService.Translate("Hyperlink_Sheet_Choice_Call");
            var textCopy = _translationService.Translate("Hyperlink_Sheet_Choice_Copy");

            var actions = new System.Collections.Generic.List<string>();
            if (await Xamarin.Essentials.Launcher.CanOpenAsync(AppSettingsConstants.PhoneUri))
            {
                actions.Add(textCall);
            }

            actions.Add(textCopy);

            var response = await _dialogService.ActionSheetAsync(actionSheetTitle, actionSheetCancel, null, actions.ToArray());

            if (response == textCall)
            {
                // `PhoneDialer.Open` is synchronous and is not awaited, unlike the other branches.
                PhoneDialer.Open(number);
            }
            else if (response == textCopy)
            {
                await UseClipboardAsync(number);
            }
        }

        /// <summary>
        /// Normalises a number in three steps: strip it to digits and "+", rewrite local prefixes
        /// to an international form, then adapt the "+" sign to the target. Example: "06-1234 5678"
        /// becomes "0612345678", then "+31612345678". For WhatsApp the result is "31612345678", and
        /// on iOS otherwise it is "0031612345678".
        /// </summary>
        private string FormatPhoneNumber(string text, bool isForWhatsApp = false)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            const string allowedPhoneNumberChars = "01234567890+";
            text = new string(text.Where(c => allowedPhoneNumberChars.Contains(c)).ToArray());
            // "06" is checked before "00", so the two rewrites never both apply. The length test
            // keeps a bare prefix unchanged.
            if (text.StartsWith("06", StringComparison.Ordinal) && text.Length > 2)
            {
                text = "+316" + text.Substring(2, text.Length - 2);
            }
            else if (text.StartsWith("00", StringComparison.Ordinal) && text.Length > 2)
            {
                text = "+" + text.Substring(2, text.Length - 2);
            }

            if (isForWhatsApp)
            {
                text = text.Replace("+", "");
            }
            else if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                // On iOS the "+" is written as the "00" international prefix before dialing or
                // copying. Other platforms keep the "+".
                text = text.Replace("+", "00");
            }

            return text;
        }

        private async Task UseClipboardAsync(string text)
        {
            // A toast confirms the copy only after the clipboard write has finished.
            await Xamarin.Essentials.Clipboard.SetTextAsync(text);
            _dialogService.Toast(_translationService.Translate("Hyperlink_Copied"));
        }
    }
}
