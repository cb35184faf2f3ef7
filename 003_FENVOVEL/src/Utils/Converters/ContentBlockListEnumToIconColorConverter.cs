/*
 * Picks the list icon color for a content block list type from the light or dark app theme, chosen
 * by the converter parameter. Types without an icon color get Color.Default.
 */
using FENVOVEL.Resources;
using FENVOVEL.ViewModels;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FENVOVEL.Utils.Converters
{
    public class ContentBlockListEnumToIconColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var itemType = (ContentBlockListType)value;
            // Only the exact string "Light" selects the light theme. "Dark", any other text or a
            // missing parameter all select the dark theme.
            var theme = (string)parameter;
            switch (itemType)
            {
                case ContentBlockListType.Welnebex:
                    return theme == "Light" ? App.LightTheme.ListIconBzColor : App.DarkTheme.ListIconBzColor;
                case ContentBlockListType.Douane:
                    return theme == "Light" ? App.LightTheme.ListIconDouaneColor : App.DarkTheme.ListIconDouaneColor;
                default:
                    return Color.Default;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
