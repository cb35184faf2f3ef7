/*
 * Colours links in an HTML string by wrapping each anchor in a font tag that carries the link
 * colour of the app's currently requested theme; a non-string value, or a string without "<a ", is
 * returned unchanged.
 */
using System;
using System.Globalization;
using String = System.String;

namespace FENVOVEL.Utils.Converters {
    public class HtmlStyleConverter : Microsoft.Maui.Controls.IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string stringValue && stringValue.Contains("<a "))
            {
                // Any requested theme other than Dark, including an unspecified one, uses the
                // light theme's link colour.
                var theme = Microsoft.Maui.Controls.Application.Current.RequestedTheme == Microsoft.Maui.ApplicationModel.AppTheme.Dark
                    ? App.DarkTheme
                    :  App.LightTheme;
                var color = theme.LinkLabelColor.ToHex();
                
                return stringValue.Replace("<a ", $"<font color=\"{color}\"><a ").Replace("</a>", "</a></font>");
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
