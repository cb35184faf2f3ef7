/*
 * Supplies the device's preferred language and region codes through INativeTranslationService. It
 * reads the configuration's locale list in order and falls back to the JVM default locale when
 * that list yields nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.Res;
using Android.Gms.Extensions;
using Java.Util;
using FENVOVEL.Services.Interfaces;
using Xamarin.Essentials;

namespace FENVOVEL.Droid.Services
{
    public class NativeTranslationsService : INativeTranslationService
    {
        /// <summary>
        /// Example: locales English (UK) then Dutch give ["en_GB", "nl_NL"]; entries whose string
        /// form is null or empty are skipped.
        /// </summary>
        public string[] GetUserPreferredLanguageAndRegionCodes()
        {
            var languages = new List<string>();

            // Collect languages from configuration
            var localeList = Android.App.Application.Context?.Resources?.Configuration?.Locales;
            if (localeList != null)
            {
                for (int i = 0; i < localeList.Size(); i++)
                {
                    var locale = localeList.Get(i);
                    var tag = locale?.ToString();
                    if (!string.IsNullOrEmpty(tag))
                    {
                        languages.Add(tag);
                    }
                }
            }

            // The fallback adds at most one tag, so after an empty configuration list the result
            // has one element or none.
            if (!languages.Any())
            {
                var systemLocale = Java.Util.Locale.Default;
                var tag = systemLocale?.ToString();
                if (!string.IsNullOrEmpty(tag))
                {
                    languages.Add(tag);
                }
            }

            return languages.ToArray();
        }
    }
}
