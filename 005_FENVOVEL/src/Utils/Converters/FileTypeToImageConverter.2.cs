/*
 * Turns a FileType into the image name for its icon: Pdf, Jpg and Png map to their own names, and
 * anything else, including null or a value that is not a FileType, maps to "onbekend".
 */
using FENVOVEL.Models.Enums;
using System;
using System.Globalization;

namespace FENVOVEL.Utils.Converters
{
    public class FileTypeToImageConverter : Microsoft.Maui.Controls.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is FileType type
                ? type switch
                {
                    FileType.Pdf => "pdf",
                    FileType.Jpg => "jpg",
                    FileType.Png => "png",
                    _ => "onbekend",
                }
                : "onbekend";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
