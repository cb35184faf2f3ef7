/*
 * Turns a file path into a MemoryStream holding the whole file, read synchronously on each
 * conversion. If the file is missing or unreadable, File.ReadAllBytes throws out of Convert.
 */
using System;
using System.Globalization;
using System.IO;
using Microsoft.Maui.Controls;

namespace FENVOVEL.Utils.Converters
{
    public class FilePathToMemoryStreamConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new MemoryStream(File.ReadAllBytes((string)value));   
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
