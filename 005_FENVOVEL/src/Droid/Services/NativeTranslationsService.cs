/*
 * Reports the device's preferred locales as strings such as en_US, in the order the system
 * configuration lists them, for the translation service. Empty entries are skipped. When the list
 * yields nothing, the Java default locale is used, and if that is empty too the returned array is
 * empty.
 */
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.Droid.Services;

public class NativeTranslationsService : INativeTranslationService
{
    public string[] GetUserPreferredLanguageAndRegionCodes()
    {
        var languageCodes = new List<string>();

        var locales = global::Android.App.Application.Context?.Resources?.Configuration?.Locales;
        if (locales != null)
        {
            for (int i = 0; i < locales.Size(); i++)
            {
                var languageCode = locales.Get(i)?.ToString();
                if (!string.IsNullOrEmpty(languageCode))
                {
                    languageCodes.Add(languageCode);
                }
            }
        }

        // This fallback covers both a missing context or configuration and a locale list with no
        // usable entries.
        if (!languageCodes.Any())
        {
            var defaultLocale = Java.Util.Locale.Default?.ToString();
            if (!string.IsNullOrEmpty(defaultLocale))
            {
                languageCodes.Add(defaultLocale);
            }
        }

        return languageCodes.ToArray();
    }
}
