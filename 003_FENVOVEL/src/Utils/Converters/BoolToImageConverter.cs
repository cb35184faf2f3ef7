/*
 * Maps a bool to an image resource name. The first part of a "Name|Theme" converter parameter
 * picks the icon family, and a second part of "Dark" selects the dark variant of the icon.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FENVOVEL.Utils.Converters
{
    public class BoolToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter is split on '|', so "Favorite|Dark" gives the name "Favorite" and the
            // theme "Dark". Without a theme part, the light icon is used.
            var parameterArray = (parameter as string)?.Split('|');

            var imageName = parameterArray.Length > 0 ? parameterArray[0] : "";
            var currentTheme = parameterArray.Length > 1 ? parameterArray[1] : "";

            switch (imageName)
            {
                case "Chevron":
                    return (bool)value == false ? "icon_chevron_up" : "icon_chevron_down";
                case "Favorite":
                    return (bool)value == true ? ReplaceStringWithDarkIcon("fav_groen", currentTheme) : ReplaceStringWithDarkIcon("fav_outline_grijs", currentTheme);
                case "FavoriteTabBarItem":
                    return (bool)value == true ? ReplaceStringWithDarkIcon("fav_wit", currentTheme) : ReplaceStringWithDarkIcon("fav_outline_wit", currentTheme);
                // An unrecognised name returns this fixed icon whatever the bool is.
                default:
                    return "icon_3914_melding";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Appends "_dark" only for the exact, case-sensitive theme "Dark", so "fav_groen" becomes
        /// "fav_groen_dark".
        /// </summary>
        private string ReplaceStringWithDarkIcon(string icon, string theme)
        {
            return theme == "Dark" ? icon += "_dark" : icon;
        }
    }
}
