/*
 * Routes a tapped link to the matching platform action and then records an analytics event for it.
 * The typed overload switches on the link kind. The string overload infers a kind from the URL
 * prefix and delegates to the typed one. Email and phone links show an action sheet whose options
 * come from the translation service; copying goes through the clipboard and a toast. Phone numbers
 * are normalised before they are dialled, copied or sent to WhatsApp, so all three receive the
 * same format.
 */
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
        /// Any kind without its own case, including Website, falls to the default and opens in the
        /// browser. Fax numbers are only copied, never dialled.
        /// </summary>
        public async Task HandleHyperlinkAsync(Hyperlink hyperlink)
        {
            switch (hyperlink.HyperlinkType)
            {
                case HyperlinkType.Email:
                    await UseEmailAsync(hyperlink.Url);
                    break;
                case HyperlinkType.Fax:
                    await UseClipboardAsync(hyperlink.Url);
                    break;
                case HyperlinkType.Phone:
                    await UsePhoneAsync(hyperlink.Url);
                    break;
                case HyperlinkType.ExternalMap:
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
                default:
                    await UseUrlAsync(hyperlink.Url);
                    break;
            }
            // Map links are keyed by their subtitle because their target is the coordinates, not
            // the Url. The event is recorded even when the chosen action did nothing, such as a
            // map link without coordinates or a cancelled action sheet.
            var analyticsValue = hyperlink.HyperlinkType != HyperlinkType.ExternalMap ? hyperlink.Url : hyperlink.SubTitle;
            _analyticsService.TrackEvent("Externe links", "Geklikt op externe link", $"{Enum.GetName(typeof(HyperlinkType), hyperlink.HyperlinkType)} : {analyticsValue}");
        }

        public async Task HandleHyperlinkAsync(string url)
        {
            // The prefixes are checked in order, and the first match wins. No string is ever
            // classified as Fax, ExternalMap or Instagram, so any unmatched URL, such as an
            // Instagram one, is opened as a Website.
            var hyperlinkType = HyperlinkType.Website;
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
            await HandleHyperlinkAsync(new Hyperlink {  HyperlinkType = hyperlinkType, Url = url });
        }

        private Task UseUrlAsync(string uri)
        {
            return Browser.OpenAsync(uri);
        }

        private async Task UseExternalMapAsync(double? latitude, double? longitude, string name)
        {
            // If either coordinate is missing, nothing opens.
            if (latitude.HasValue && longitude.HasValue)
            {
                await Map.OpenAsync(new Location(latitude.Value, longitude.Value), new MapLaunchOptions
                {
                    Name = name
                });
            }
        }

        private async Task UseTwitterAsync(string twitter)
        {
            var uri = $"https://twitter.com/{twitter}";
            // Only the scheme's availability is tested. The launched URI is the https profile
            // address either way, and the fallback opens it through the browser instead of the
            // launcher.
            if (await Launcher.CanOpenAsync(AppSettingsConstants.TwitterUri))
            {
                await Launcher.OpenAsync(uri);
            }
            else
            {
                await UseUrlAsync(uri);
            }
        }

        private async Task UseWhatsAppAsync(string number)
        {
            // WhatsApp needs the number without a plus sign, for example "31612345678", for both
            // the app scheme and the wa.me fallback.
            number = FormatPhoneNumber(number, true);

            if (await Launcher.CanOpenAsync(AppSettingsConstants.WhatsAppUri))
            {
                await Launcher.OpenAsync($"whatsapp://send?phone={number}");
            }
            else
            {
                await UseUrlAsync($"https://wa.me/{number}");
            }
        }

        private async Task UseInstagramAsync(string instagram)
        {
            var uri = $"https://instagram.com/{instagram}";
            if (await Launcher.CanOpenAsync(AppSettingsConstants.InstagramUri))
            {
                await Launcher.OpenAsync(uri);
            }
            else
            {
                await UseUrlAsync(uri);
            }
        }

        private async Task UseEmailAsync(string email)
        {
            // The mailto prefix is removed so that only the bare address is composed or copied.
            email = email?.Replace("mailto:", "");
            var actionSheetTitle = _translationService.Translate("Generic_Choose_Title");
            var actionSheetCancel = _translationService.Translate("Generic_Cancel");
            var textEmail = _translationService.Translate("Hyperlink_Sheet_Choice_Email");
            var textCopy = _translationService.Translate("Hyperlink_Sheet_Choice_Copy");

            var actions = new List<string>();
            // The copy option is always offered, while the email option appears only if the mail
            // scheme can be opened.
            if (await Launcher.CanOpenAsync(AppSettingsConstants.EmailUri))
            {
                actions.Add(textEmail);
            }
            actions.Add(textCopy);

            var result = await _dialogService.ActionSheetAsync(actionSheetTitle, actionSheetCancel, null, actions.ToArray());
            // The sheet returns the chosen label text, so the choice is matched by comparing
            // strings. A cancel, or any other result, does nothing.
            if (result == textEmail)
            {
                await Email.ComposeAsync(null, null, email);
            }
            else if (result == textCopy)
            {
                await UseClipboardAsync(email);
            }
        }

        private async Task UsePhoneAsync(string number)
        {
            number = FormatPhoneNumber(number, false);
            var actionSheetTitle = _translationService.Translate("Generic_Choose_Title");
            var actionSheetCancel = _translationService.Translate("Generic_Cancel");
            var textCall = _translationService.Translate("Hyperlink_Sheet_Choice_Call");
            var textCopy = _translationService.Translate("Hyperlink_Sheet_Choice_Copy");

            var actions = new List<string>();
            if (await Launcher.CanOpenAsync(AppSettingsConstants.PhoneUri))
            {
                actions.Add(textCall);
            }
            actions.Add(textCopy);

            var result = await _dialogService.ActionSheetAsync(actionSheetTitle, actionSheetCancel, null, actions.ToArray());
            if (result == textCall)
            {
                // The number was normalised before the sheet was shown, so dialling and copying
                // use the same string.
                PhoneDialer.Open(number);
            }
            else if (result == textCopy)
            {
                await UseClipboardAsync(number);
            }
        }

        private string FormatPhoneNumber(string text, bool isForWhatsApp = false)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var allowedPhoneNumberChars = "01234567890+";
            // Only digits and '+' are kept, for example "06-1234 5678" becomes "0612345678".
            text = new string(text.Where(c => allowedPhoneNumberChars.Contains(c)).ToArray());

            // A leading 06 is read as a Dutch mobile prefix, so "0612345678" becomes
            // "+31612345678". A leading 00 becomes '+', so "0031201234567" becomes "+31201234567".
            // The length check leaves a bare "06" or "00" unchanged.
            if (text.StartsWith("06", StringComparison.Ordinal) && text.Length > 2)
            {
                text = "+316" + text[2..];
            }
            else if (text.StartsWith("00", StringComparison.Ordinal) && text.Length > 2)
            {
                text = "+" + text[2..];
            }

            // For WhatsApp, "+31612345678" becomes "31612345678". On iOS, for dialling or copying,
            // it becomes "0031612345678". On other platforms the '+' form is kept.
            if (isForWhatsApp)
            {
                text = text.Replace("+", "");
            }
            else if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                text = text.Replace("+", "00");
            }
            return text;
        }

        private async Task UseClipboardAsync(string text)
        {
            // The text is set before the confirmation toast is shown, so the toast appears only
            // after a successful copy.
            await Clipboard.SetTextAsync(text);
            _dialogService.Toast(_translationService.Translate("Hyperlink_Copied"));
        }
    }
}
