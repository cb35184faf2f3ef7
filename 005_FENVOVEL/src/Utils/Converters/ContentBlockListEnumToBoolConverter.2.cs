/*
 * Returns true for the Douane and Buza block-list types and false for every other value; the bound
 * value must be a ContentBlockListType, because it is unboxed directly.
 */
using FENVOVEL.Models.Enums;
using System;
using System.Globalization;

namespace FENVOVEL.Utils.Converters {
    public class ContentBlockListEnumToBoolConverter : Microsoft.Maui.Controls.IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ContentBlockListType blockListType = (ContentBlockListType)value;

            switch (blockListType)
            {
                case ContentBlockListType.Douane:
                case ContentBlockListType.Buza:
                    return true;
                default:
                    // Any enum member not listed above lands here and yields false.
                    return false;
            }                
        }

        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture) 
            => throw new NotImplementedException();
    }
}
