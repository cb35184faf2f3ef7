/*
 * Declares the app's current CultureInfo, a configure-and-initialize step, and setting the
 * language from a PreferredLanguage value.
 */
using System.Globalization;
using FENVOVEL.Models.Enums;
using Microsoft.Maui.Controls;

namespace FENVOVEL.Services.Interfaces
{
    public interface IPreferredLanguageService
    {
        CultureInfo CurrentCulture { get; }
        void ConfigureAndInitialize();
        void SetAppLanguage(PreferredLanguage language);
    }
}
