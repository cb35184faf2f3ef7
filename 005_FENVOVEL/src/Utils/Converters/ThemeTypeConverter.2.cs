/*
 * Returns true when the bound ThemeType equals the converter parameter; both must be boxed
 * ThemeType values, so a plain string parameter fails the cast.
 */
using System;
using System.Globalization;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Utils.Converters {
    public class ThemeTypeConverter : Microsoft.Maui.Controls.IValueConverter {
        public object Convert (object value, Type targetType, object parameter, CultureInfo culture) {
            var comparisonValue = (ThemeType)parameter;
            return (ThemeType)value == comparisonValue;
        }

        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture) 
            => throw new NotImplementedException();
    }
}
