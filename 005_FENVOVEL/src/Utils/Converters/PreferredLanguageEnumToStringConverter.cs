using System.Globalization;
using FENVOVEL.Utils.Enums;

namespace FENVOVEL.Utils.Converters
{
    /// <summary>
    /// Converter class used for converting a <see cref="PreferredLanguageType"/> enum to a string to use for text, images and resources.
    /// </summary>
    public partial class PreferredLanguageEnumToStringConverter : IValueConverter
    {
        /// <inheritdoc />
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Maps a language to its flag image file name.
            try
            {
                // Null or an unknown value falls back to the Dutch flag, the same as the catch
                // path.
                return value switch
                {
                    PreferredLanguageType.English => "en_flag.png",
                    PreferredLanguageType.French => "fr_flag.png",
                    PreferredLanguageType.Dutch => "nl_flag.png",
                    _ => "nl_flag.png" // default to dutch
                };
            }
            catch
            {
                return "nl_flag.png"; // default to dutch
            }
        }

        /// <inheritdoc />
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
