/*
 * Picks the app culture from the stored preferred language or the device language, and applies it
 * to the current thread and the Translations resources. The constructor applies the stored setting
 * right away, and SetAppLanguage persists a new choice before recomputing. On Android with a set
 * language, the culture name comes from the enum's ResourceKeyAttribute. Otherwise it comes from
 * the native language-region code, cut down to a language code.
 */
using FENVOVEL.Models.Enums;
using FENVOVEL.Resources;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils;
using FENVOVEL.Utils.Attributes;
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Xamarin.Essentials;

namespace FENVOVEL.Services
{
    public class PreferredLanguageService : IPreferredLanguageService
    {
        private readonly ISettingsService _settingsService;
        private readonly INativeService _nativeService;

        /// <summary>
        /// Set during construction and replaced on each SetAppLanguage call.
        /// </summary>
        public CultureInfo CurrentCulture { get; private set; }

        public PreferredLanguageService(ISettingsService settingsService,
                                        INativeService nativeService)
        {
            _settingsService = settingsService;
            _nativeService = nativeService;
            ConfigureAndInitialize();
        }

        public void ConfigureAndInitialize()
        {
            SetAppLanguage(_settingsService.CurrentPreferredLanguage);
        }

        public void SetAppLanguage(PreferredLanguage language)
        {
            _settingsService.CurrentPreferredLanguage = language;

            string resourceCultureString;

            // On platforms other than Android the device language is always used, even when a
            // preference is stored.
            if (DeviceInfo.Platform == DevicePlatform.Android && _settingsService.CurrentPreferredLanguage != PreferredLanguage.Notset)
            {
                resourceCultureString = _settingsService.CurrentPreferredLanguage.GetAttribute<ResourceKeyAttribute>().ResourceKey;
            }
            else
            {
                resourceCultureString = GetNativePreferredLanguageKey();
            }

            // Create a culture object for the culture that we want and set resource manager culture
            CurrentCulture = new CultureInfo(resourceCultureString);
            // Only the calling thread's cultures change. Other threads keep their own.
            Thread.CurrentThread.CurrentCulture = CurrentCulture;
            Thread.CurrentThread.CurrentUICulture = CurrentCulture;
            Resources.Translations.Culture = CurrentCulture;
        }

        private string GetNativePreferredLanguageKey()
        {
            string currentLanguageCodeFromNative = _nativeService.GetCurrentUserPreferredLanguageAndRegionCode();
            return ExtractLanguageCodesFromLanguageRegionCodes(currentLanguageCodeFromNative);
        }

        /// <summary>
        /// Takes the first 3 characters, strips '-' and '_', then lowercases. So "nl-NL" gives
        /// "nl", "en_US" gives "en", and "fil-PH" gives "fil". Null or empty input is returned
        /// unchanged.
        /// </summary>
        private string ExtractLanguageCodesFromLanguageRegionCodes(string languageRegionCode)
        {
            if (string.IsNullOrEmpty(languageRegionCode))
            {
                return languageRegionCode;
            }
            string characters = new string(languageRegionCode.Take(3).ToArray());
            return characters.Replace(@"-", "").Replace(@"_", "").ToLower();
        }
    }
}
