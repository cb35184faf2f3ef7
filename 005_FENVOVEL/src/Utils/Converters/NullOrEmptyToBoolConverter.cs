/*
 * Returns true only for a string with at least one character. Null, "" and non-string values give
 * false.
 */
using System.Globalization;

namespace FENVOVEL.Utils.Converters
{
    public class NullOrEmptyToBoolConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            try
            {
                // Whitespace counts as content: " " has length 1 and gives true.
                return value is string { Length: > 0 };
            }
            catch
            {
                return false;
            }
        }

        /// <inheritdoc/>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
