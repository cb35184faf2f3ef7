using System.Globalization;

namespace FENVOVEL.Utils.Converters
{
    /// <summary>
    /// Converter class used to convert bool object to image source based on bool parameter.
    /// </summary>
    public partial class BoolToImageConverter : IValueConverter
    {

        /// <inheritdoc />
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            try
            {
                // A non-bool value or a missing string parameter gives null, so the image is left
                // empty.
                if (value is not bool val || parameter is not string param)
                    return null;

                // With parameter "star", true gives "star_filled.png" and false gives "star.png".
                var fileName = val ? $"{param}_filled.png" : $"{param}.png";
                return ImageSource.FromFile(fileName);
            }
            catch
            {
                // Any failure yields null instead of breaking the binding.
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
