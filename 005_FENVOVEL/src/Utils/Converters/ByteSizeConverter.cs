using System.Globalization;

namespace FENVOVEL.Utils.Converters
{
    /// <summary>
    /// Converter class used for converting bytes to kb or mb.
    /// </summary>
    public partial class ByteSizeConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            try
            {
                // Only a long is accepted; an int or other boxed number returns null.
                return value is long bytes ? GetFileSize(bytes) : null;
            }
            catch
            {
                return null;
            }
        }

        /// <inheritdoc/>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Method to get file size from bytes.
        /// </summary>
        /// <param name="bytes">Bytes of the file</param>
        /// <returns>user friendly size in kb or mb </returns>
        private static string GetFileSize(long? bytes)
        {
            // Below 1000000 bytes the size rounds up to whole kb, so 1500 bytes shows 2 kb; from
            // 1000000 it rounds to one decimal mb, so 2450000 shows 2.5 mb. Units are decimal, not
            // 1024-based.
            return bytes switch
            {
                < 1000000 => $"{AppResources.KB} • {Math.Ceiling((double)bytes / 1000):N0} kb",
                >= 1000000 => $"{AppResources.MB} • {Math.Round((double)bytes / 1000000, 1):0.0} mb",
                _ => string.Empty
            };
        }
    }
}
