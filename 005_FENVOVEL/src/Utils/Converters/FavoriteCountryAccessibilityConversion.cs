using System.Globalization;
using FENVOVEL.Utils.Enums;

namespace FENVOVEL.Utils.Converters
{
    /// <summary>
    /// Converter class used for converting an user country favorites property to a custom inverted bool.
    /// This is needed because Android doesn't seem able to render favorite buttons in an accessibility cell.
    /// </summary>
    public partial class FavoriteCountryAccessibilityConversion : IValueConverter
    {
        /// <inheritdoc/>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // A value of any other type gives null.
            if (value is not UserCountryFavorite.IsFavorite isFavorite)
                return null;

            // On iOS, all favorite buttons should always be visible.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
                return UserCountryFavorite.IsFavorite.True;

            // The "Stand" parameter inverts the result, so one binding shows for non-favorites and
            // the other for favorites.
            var isStand = parameter is string strParam && strParam.Equals("Stand");

            // Without "Stand" the result is true only for IsFavorite.True; with it, only for
            // IsFavorite.False.
            return isStand switch
            {
                true => isFavorite == UserCountryFavorite.IsFavorite.False,
                _ => isFavorite == UserCountryFavorite.IsFavorite.True
            };
        }

        /// <inheritdoc/>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
