/*
 * Picks the list-icon colour for a block-list type from the light or dark theme object, with the
 * theme name passed as the converter parameter.
 */
using FENVOVEL.Models.Enums;
using FENVOVEL.Resources.Styles;
using System;
using System.Globalization;

namespace FENVOVEL.Utils.Converters
{
    public class ContentBlockListEnumToIconColorConverter : Microsoft.Maui.Controls.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ContentBlockListType blockListType = (ContentBlockListType)value;
            // Only the exact string "Light" selects the light theme; any other parameter,
            // including null, selects the dark theme.
            string theme = (string)parameter;

            switch (blockListType)
            {
                case ContentBlockListType.Douane: 
                    return theme == "Light" ? ((BaseTheme)App.LightTheme).ListIconDouaneColor : ((BaseTheme)App.DarkTheme).ListIconDouaneColor;
                case ContentBlockListType.Buza: 
                    return theme == "Light" ? ((BaseTheme)App.LightTheme).ListIconBzColor : ((BaseTheme)App.DarkTheme).ListIconBzColor;
                default:
                    // Any other type gets no colour.
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotImplementedException();
    }
}
