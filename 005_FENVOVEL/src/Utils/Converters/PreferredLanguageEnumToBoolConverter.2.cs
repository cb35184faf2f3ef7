using System;
using System.Globalization;
using FENVOVEL.Models.Enums;
using BraroNix.Logging;

namespace FENVOVEL.Utils.Converters {
    /// <summary>
    /// Returns true only when the bound PreferredLanguage equals the converter parameter; the
    /// parameter must be a boxed PreferredLanguage, not its name as a string, or the cast throws.
    /// </summary>
    public class PreferredLanguageEnumToBoolConverter : Microsoft.Maui.Controls.IValueConverter {
        public object Convert (object value, Type targetType, object parameter, CultureInfo culture) {
            var comparisonValue = (PreferredLanguage)parameter;
            return (PreferredLanguage)value == comparisonValue;
        }

        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture) 
            => throw new NotImplementedException();
    }
}
