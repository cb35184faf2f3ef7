/*
 * Converts a bool to Visibility: true gives Visible, while false, null and any non-bool give
 * Collapsed.
 */
using System.Globalization;

namespace FENVOVEL.Utils.Converters
{
    /// <summary>
    /// Converter class bool to visibility.
    /// </summary>
    public class VisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Hidden is never returned, so a hidden element also gives up its layout space.
        /// </summary>
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            try
            {
                // default to non-visible
                return value is not bool visible
                           ? Visibility.Collapsed
                           : visible
                               ? Visibility.Visible
                               : Visibility.Collapsed;
            }
            catch
            {
                return Visibility.Collapsed;
            }
        }

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // One-way only: binding back throws.
            throw new NotSupportedException();
        }
    }
}
