using System.Globalization;
using FFImageLoading;
using FFImageLoading.Maui;

namespace FENVOVEL.Utils.Converters
{
    /// <summary>
    /// Converter class used for converting image file path to image source.
    /// </summary>
    public partial class ImageFileToImageSourceConverter : IValueConverter
    {
        /// <inheritdoc />
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            try
            {
                if (value is not string filePath)
                    return null;

                if (string.IsNullOrWhiteSpace(filePath))
                    return null;

                // Reads the whole file synchronously on each conversion.
                var bytes = File.ReadAllBytes(filePath);
                var cachedImage = ImageSource.FromStream(() => new MemoryStream(bytes));

                return cachedImage;
            }
            catch
            {
                // A missing or unreadable file, or a resolve failure, gives null.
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
