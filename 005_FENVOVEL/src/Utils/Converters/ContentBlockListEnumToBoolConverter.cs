using System.Globalization;
using FENVOVEL.Utils.Enums;

namespace FENVOVEL.Utils.Converters
{
    /// <summary>
    /// Converter class used for converting content block enum-list to bool.
    /// This is done to show the bottom separator when the content block is not the last one.
    /// </summary>
    public partial class ContentBlockListEnumToBoolConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Values that are not a ContentBlock give null, not false.
            if (value is not ContentBlock block)
                return null;

            // True only for MarginBar and DouaneBar; every other block gives false.
            return block == ContentBlock.MarginBar || block == ContentBlock.DouaneBar;
        }

        /// <inheritdoc/>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
