/*
 * Gives the translated display name for each preferred-language option, including the System
 * setting; any value other than Dutch, English or System returns null.
 */
using System;
using System.Globalization;
using FENVOVEL.Models.Enums;
using FENVOVEL.Resources;
using BraroNix.Logging;

namespace FENVOVEL.Utils.Converters {
    public class PreferredLanguageEnumToStringConverter : Microsoft.Maui.Controls.IValueConverter {
        public object Convert (object value, Type targetType, object parameter, CultureInfo culture) {
            // The value is unboxed directly, so it must be a PreferredLanguage; a null value
            // throws before the switch is reached.
            var languageType = (PreferredLanguage)value;
            switch (languageType)
            { 
                case PreferredLanguage.Dutch: return Translations.Settings_PreferredLanguage_Dutch;
                case PreferredLanguage.English: return Translations.Settings_PreferredLanguage_English;
                case PreferredLanguage.System: return Translations.Settings_PreferredLanguage_System;
            }
            return null;
        }

        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture) 
            => throw new NotImplementedException();
    }
}
