/*
 * Builds one screen-reader label for a country summary: the name, then the favorite text, then the
 * notifications text, joined by ", ". Any other value gives an empty string.
 */
using System;
using System.Globalization;
using FENVOVEL.Utils.Helpers;
using Microsoft.Maui.Controls;
using static FENVOVEL.Resources.Translations;

namespace FENVOVEL.Utils.Converters
{
    public class A11YCountryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // A false flag gives an empty fragment but keeps its separator, so a country that is
            // not a favorite and has notifications off reads "Name, , ".
            if(value is Models.Data.CountrySummary countrySummary)
                return $"{countrySummary.Name}, {countrySummary.IsFavorite.A11YTranslateIsFavorite()}, {countrySummary.IsNotificationsEnabled.A11YTranslateHasNotificationsEnabled()}";
            else
                return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            throw new NotImplementedException();
        }
    }
}
