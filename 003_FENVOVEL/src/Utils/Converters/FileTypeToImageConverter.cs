/*
 * Converts a FileType value into an upper-case extension label: JPG, PDF or PNG.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FENVOVEL.Utils.Converters
{
    public class FileTypeToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Models.Enums.FileType fileType)
            {
                switch (fileType)
                {
                    case Models.Enums.FileType.Jpg:
                        return "JPG";
                    case Models.Enums.FileType.Pdf:
                        return "PDF";
                    case Models.Enums.FileType.Png:
                        return "PNG";
                }
            }

            // Reached both for FileType members without a case, such as Unknown, and for values
            // that are not a FileType at all.
            return "Onbekend";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
