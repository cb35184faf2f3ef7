/*
 * Compares the bound ThemeType with the theme given as the converter parameter, and returns true
 * when they are equal.
 */
using System.Globalization;
using FENVOVEL.Utils.Enums;

namespace FENVOVEL.Utils.Converters
{
    /// <summary>
    /// Converter class used for converting <see cref="ThemeType"/> to boolean.
    /// </summary>
    public partial class ThemeTypeConverter : IValueConverter
    {
        /// <inheritdoc />
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            try
            {
                // This unboxing cast throws for null or a non-ThemeType value, and the catch below
                // turns that into null.
                var theme = (ThemeType) value!;
                // A string parameter is parsed ignoring case. Any other parameter must already be
                // a ThemeType, or the cast throws and the result is null.
                var param = parameter is string paramText
                                ? Enum.Parse<ThemeType>(paramText, true)
                                : (ThemeType)parameter!;

                return theme == param;
            }
            catch
            {
                return null;
            }
        }

        /// <inheritdoc />
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // One-way only: binding back throws.
            throw new NotSupportedException();
        }
    }
}
