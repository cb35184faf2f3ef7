/*
 * Gives the accessibility text for the favorite toggle: false yields the add-favorite text and
 * true the delete-favorite text. The value must be a boxed bool.
 */
using System;
using System.Globalization;
using FENVOVEL.Resources;
using Xamarin.Forms;

namespace FENVOVEL.Utils.Converters
{
    public class FavoriteCountryAccessibilityConversion : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool) value == false
                ? Translations.CountryDetail_TravelAddFavorite
                : Translations.CountryDetail_TravelDeleteFavorite;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
