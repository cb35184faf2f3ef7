/*
 * Maps a boolean and a pipe-separated parameter such as "Favorite|Dark" to an image resource name;
 * the part before the pipe picks the icon family and the part after it can pick the dark variant.
 */
using System;
using System.Globalization;

namespace FENVOVEL.Utils.Converters
{
    public class BoolToImageConverter : Microsoft.Maui.Controls.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A parameter without a pipe gives one part, so theme stays empty and the light icon
            // name is returned.
            var splitParameter = (parameter as string).Split('|');
            string parameterMain = splitParameter.Length > 0 ? splitParameter[0] : "";
            string theme = splitParameter.Length > 1 ? splitParameter[1] : "";

            switch (parameterMain)
            {
                case "Chevron":
                    // Chevron ignores the theme: false gives the up arrow and true the down arrow.
                    if (!(bool)value)
                        return "icon_chevron_up";
                    return "icon_chevron_down";
                case "Favorite":
                    if ((bool)value)
                        return ReplaceStringWithDarkIcon("fav_groen", theme);
                    return ReplaceStringWithDarkIcon("fav_outline_grijs", theme);
                case "FavoriteTabBarItem":
                    if ((bool)value)
                        return ReplaceStringWithDarkIcon("fav_wit", theme);
                    return ReplaceStringWithDarkIcon("fav_outline_wit", theme);                    
            }

            // Any family not matched above falls back to a generic icon.
            return "icon_3914_melding";

        }

        /// <summary>
        /// Appends "_dark" only for an exact, case-sensitive "Dark", so "Favorite|dark" keeps the
        /// light name.
        /// </summary>
        private string ReplaceStringWithDarkIcon(string icon, string theme)
        {            
            if(theme == "Dark")
            {
                icon += "_dark";
            }
            return icon;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
