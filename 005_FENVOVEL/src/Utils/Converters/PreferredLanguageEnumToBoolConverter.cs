/*
 * Returns true when the bound PreferredLanguageType is the language that the parameter code "en",
 * "fr" or "nl" names.
 */
using System.Globalization;
using FENVOVEL.Utils.Enums;

namespace FENVOVEL.Utils.Converters
{
    /// <summary>
    /// Converter class for converting a <see cref="PreferredLanguageType"/> to boolean.
    /// </summary>
    public partial class PreferredLanguageEnumToBoolConverter : IValueConverter
    {
        /// <inheritdoc />
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            try
            {
                // A null or non-enum value gives false, not null.
                if (value is not PreferredLanguageType language)
                    return false;

                // Codes are compared exactly, so case matters: "EN", null or any other parameter
                // gives false. Example: French with "fr" gives true, and French with "nl" gives
                // false.
                return parameter switch
                {
                    "en" => language == PreferredLanguageType.English,
                    "fr" => language == PreferredLanguageType.French,
                    "nl" => language == PreferredLanguageType.Dutch,
                    _ => false
                };
            }
            catch
            {
                return false;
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
