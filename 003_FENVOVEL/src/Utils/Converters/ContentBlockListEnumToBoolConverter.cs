/*
 * Tells a binding whether a content block list type has extra list information: true only for
 * Welnebex and Douane, false for every other value.
 */
using FENVOVEL.ViewModels;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FENVOVEL.Utils.Converters
{
    public class ContentBlockListEnumToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed directly to ContentBlockListType, so the binding must supply
            // that enum or the cast throws.
            var itemType = (ContentBlockListType)value;
            switch (itemType)
            {
                case ContentBlockListType.Welnebex:
                case ContentBlockListType.Douane:
                    return true;
                default:
                    return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
