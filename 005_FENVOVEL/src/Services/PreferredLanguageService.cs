using System.Globalization;
using FENVOVEL.Utils;
using Microsoft.Maui.Devices;
using FENVOVEL.Constants;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils.Attributes;
using FENVOVEL.Resources;

namespace FENVOVEL.Services;

/// <summary>
/// Chooses the app culture from the stored preference, falling back to the device language, and
/// applies it to the current thread and the translation resources.
/// </summary>
public class PreferredLanguageService : IPreferredLanguageService
{
    public CultureInfo CurrentCulture { get; private set; } = null!;

    private readonly ISettingsService _settingsService;
    private readonly INativeService _nativeService;

    public PreferredLanguageService(ISettingsService settingsService, INativeService nativeService)
    {
        _settingsService = settingsService;
        _nativeService = nativeService;

        // Runs during construction so the culture is in place before any translated text is read.
        ConfigureAndInitialize();
    }

    public void ConfigureAndInitialize()
    {
        SetAppLanguage(_settingsService.CurrentPreferredLanguage);
    }

    public void SetAppLanguage(PreferredLanguage language)
    {
        // The choice is stored before resolving, so SystemDefault is persisted too.
        _settingsService.CurrentPreferredLanguage = language;

        string currentValue;
        // If an Android & CurrentPreferredLanguage is explicitly set (= meaning not system default), use that value and set to system globally
        if (DeviceInfo.Platform == DevicePlatform.Android && _settingsService.CurrentPreferredLanguage != PreferredLanguage.System)
        {
            currentValue = _settingsService.CurrentPreferredLanguage.GetAttribute<ResourceKeyAttribute>()
                .ResourceKey;
        }
        else
        {
            currentValue = GetNativePreferredLanguageKey();
        }

        // Throws if the key is not a valid culture name; an empty key gives the invariant culture
        // and a null key throws.
        CurrentCulture = new CultureInfo(currentValue);
        // The default culture of every thread (it gives the content path): a thread's own culture
        // flows with the async context and would revert when the language command ends.
        CultureInfo.DefaultThreadCurrentCulture = CurrentCulture;
        Thread.CurrentThread.CurrentUICulture = CurrentCulture;

        // set culture for localization manager
        Translations.Culture = CurrentCulture;
    }

    private string GetNativePreferredLanguageKey()
    {
        var languageResult = _nativeService.GetCurrentUserPreferredLanguageAndRegionCode();
        var formattedLanguageCode = ExtractLanguageCodesFromLanguageRegionCodes(languageResult);

        return formattedLanguageCode;
    }

    private string ExtractLanguageCodesFromLanguageRegionCodes(string languageRegionCode)
    {
        // Null or empty input is returned as is, so the caller receives null or empty unchanged.
        if (string.IsNullOrEmpty(languageRegionCode))
            return languageRegionCode;

        // Keeps only the first three characters and strips separators, e.g. "nl-NL" gives "nl-"
        // then "nl", and "EN_us" gives "en"; a three-letter language code such as "fil" is kept
        // whole.
        var formattedLanguageRegionCode = new string(languageRegionCode.Take(3).ToArray());
        formattedLanguageRegionCode = formattedLanguageRegionCode.Replace("-", "").Replace("_", "");
        formattedLanguageRegionCode = formattedLanguageRegionCode.ToLower();

        return formattedLanguageRegionCode;
    }
}
