/*
 * Colors links in an HTML string by wrapping every anchor in a font tag set to the link color of
 * the theme the OS currently requests. Values that are not strings, or have no anchor, pass
 * through unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FENVOVEL.Utils.Converters
{
    public class HtmlStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var valueString = value as string;

            // The "<a " test is case-sensitive, so anchor tags written in upper case are not
            // wrapped.
            if (valueString != null && valueString.Contains("<a "))
            {
                // The theme is read on each conversion, so the color matches the theme at the
                // moment of binding. ToHex gives the string placed in the color attribute.
                var anchorColor = (Application.Current.RequestedTheme == OSAppTheme.Dark ? App.DarkTheme : App.LightTheme).LinkLabelColor.ToHex();
                return valueString.Replace("<a ", $"<font color=\"{anchorColor}\"><a ").Replace("</a>", "</a></font>");
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
