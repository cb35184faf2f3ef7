/*
 * Formats a byte count as a whole number with a 1024-based unit suffix. It works both as a binding
 * converter and through the static Convert.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FENVOVEL.Utils.Converters
{
    public class ByteSizeConverter : IValueConverter
    {
        private static readonly string[] SizeSuffixes = { "bytes", "kB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB", "XB", "SB" };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return SizeSuffix(System.Convert.ToInt64(value));
        }
        
        public static object Convert(object value)
        {
            return SizeSuffix(System.Convert.ToInt64(value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private static string SizeSuffix(Int64 value)
        {
            int decimalPlaces = 0;
            // Zero is handled first because the logarithm of 0 is not finite.
            if (value == 0) { return string.Format("{0:n" + decimalPlaces + "} bytes", 0); }
            // mag is the power of 1024 that fits the value: 500 gives 0 (bytes) and 1,048,576
            // gives 2 (MB).
            int mag = (int)Math.Log(value, 1024);
            mag = Math.Min(mag, 8);
            decimal adjustedSize = (decimal)value / (1L << (mag * 10));

            // A value that rounds to 1000 or more moves up one unit. For example, 1,024,000 bytes
            // is 1000 kB at mag 1, so it becomes 0.98 MB and prints as "1 MB".
            if (Math.Round(adjustedSize, decimalPlaces) >= 1000)
            {
                mag += 1;
                adjustedSize /= 1024;
            }

            // The n0 format uses the current culture, so group separators follow the device
            // locale.
            return string.Format("{0:n" + decimalPlaces + "} {1}", adjustedSize, SizeSuffixes[mag]);
        }
    }
}
