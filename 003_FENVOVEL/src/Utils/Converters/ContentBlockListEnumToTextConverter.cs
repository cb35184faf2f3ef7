/*
 * Returns the translated info text for the Welnebex and Douane content block list types, and null
 * for any other type, which leaves a bound label with no text.
 */
using FENVOVEL.Resources;
using FENVOVEL.ViewModels;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FENVOVEL.Utils.Converters
{
    public class ContentBlockListEnumToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // These are the same two members that ContentBlockListEnumToBoolConverter maps to
            // true, so text exists exactly where that converter reports list information.
            var itemType = (ContentBlockListType)value;
            switch (itemType)
            {
                case ContentBlockListType.Welnebex:
                    return Translations.CountryDetail_BZ_List_Info;
                case ContentBlockListType.Douane:
                    return Translations.CountryDetail_Douane_List_Info;
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
