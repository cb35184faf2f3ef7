using System.Globalization;

namespace FENVOVEL.Utils.Converters
{
    /// <summary>
    /// Converter class used for converting a boolean to its inverse.
    /// </summary>
    public partial class InverseBoolConverter : IValueConverter
    {
        /// <inheritdoc />
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            try
            {
                // Null or non-bool input counts as false and so returns true.
                return value is not bool val || !val;
            }
            catch
            {
                return null;
            }
        }

        /// <inheritdoc />
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
