/*
 * Returns the translated info text for the Buza and Douane block-list types and null for every
 * other type, so bindings using it must accept a null result.
 */
using FENVOVEL.Models.Enums;
using FENVOVEL.Resources;
using System;
using System.Globalization;

namespace FENVOVEL.Utils.Converters {
    public class ContentBlockListEnumToTextConverter : Microsoft.Maui.Controls.IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ContentBlockListType blockListType = (ContentBlockListType)value;

            switch (blockListType)
            { 
                case ContentBlockListType.Buza: return Translations.CountryDetail_BZ_List_Info;
                case ContentBlockListType.Douane: return Translations.CountryDetail_Douane_List_Info;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotImplementedException();

    }
}
