/*
 * Maps a list item type to a text colour held in the application resources. Standard items get the
 * primary text colour, and every other type gets the secondary one.
 */
using System.Globalization;
using FENVOVEL.Utils.Constants;
using FENVOVEL.Utils.Enums;

namespace FENVOVEL.Utils.Converters
{
    /// <summary>
    /// Converter class used for converting content bloci enum to SecondaryTextColor resource.
    /// </summary>
    public partial class ContentBlockListEnumToIconColorConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Null or any value that is not a ContentBlockListItemType yields null instead of a
            // colour.
            if (value is not ContentBlockListItemType block)
                return null;

            return block switch
            {
                ContentBlockListItemType.Standard =>
                    Application.Current?.Resources[Constant.PrimaryTextColor],

                _ => Application.Current?.Resources[Constant.SecondaryTextColor]
            };
        }

        /// <inheritdoc/>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // One-way only: binding back throws.
            throw new NotSupportedException();
        }
    }
}
