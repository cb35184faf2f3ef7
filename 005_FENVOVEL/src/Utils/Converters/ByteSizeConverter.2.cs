/*
 * Formats a byte count as a whole number with a binary-scaled unit, either through a binding or
 * through the static Convert.
 */
using System;
using System.Globalization;

namespace FENVOVEL.Utils.Converters {
    public class ByteSizeConverter : Microsoft.Maui.Controls.IValueConverter {
        private static readonly string[] SizeSuffixes
            = {"bytes", "kB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB", "XB", "SB" };

        public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
            => SizeSuffix(System.Convert.ToInt64(value));

        public static object Convert (object value)
            => SizeSuffix(System.Convert.ToInt64(value));

        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotImplementedException();

        private static string SizeSuffix(long value)
        {
            var decimalPlaces = 0;
            if (value == 0)
            {
                return string.Format("{0:n" + decimalPlaces + "} bytes", 0);
            }

            // The integer part of the base-1024 logarithm picks the unit index, which is capped at
            // 8.
            var magnitude = (int)Math.Log(value, 1024);
            magnitude = Math.Min(magnitude, 8);

            var adjustedSize = (decimal)value / ( 1L << (magnitude * 10));

            // A value that would show as 1000 or more moves up one unit. For example, 1,048,000
            // bytes gives magnitude 1 and 1023.4375, which rounds to 1023, so it becomes 0.9995 MB
            // and is shown as "1 MB".
            if (Math.Round(adjustedSize, decimalPlaces) >= 1000)
            {
                magnitude += 1;
                adjustedSize /= 1024;
            }

            return string.Format("{0:n" + decimalPlaces + "} {1}", adjustedSize, SizeSuffixes[magnitude]);
        }
    }
}
