/*
 * Turns a list item type into its label text from AppResources. Only the three danger levels and
 * the two route states are handled.
 */
using System.Globalization;
using FENVOVEL.Utils.Constants;
using FENVOVEL.Utils.Enums;

namespace FENVOVEL.Utils.Converters
{
    /// <summary>
    /// Converter class used for converting content block enum type to text.
    /// </summary>
    public partial class ContentBlockListEnumToTextConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Null or any value that is not a ContentBlockListItemType yields null.
            if (value is not ContentBlockListItemType block)
                return null;

            // Types with no case here, such as Standard, also yield null, so a bound label gets no
            // text for them.
            return block switch
            {
                ContentBlockListItemType.DangerHigh => AppResources.DangerHigh,
                ContentBlockListItemType.DangerMedium => AppResources.DangerMedium,
                ContentBlockListItemType.DangerLow => AppResources.DangerLow,
                ContentBlockListItemType.RouteSafe => AppResources.RouteSafe,
                ContentBlockListItemType.RouteUnsafe => AppResources.RouteUnsafe,
                _ => null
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
