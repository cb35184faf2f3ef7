/*
 * Reports whether the bound value is non-null. Any object gives true, including false, 0 or an
 * empty string.
 */
using System.Diagnostics;
using System.Globalization;

namespace FENVOVEL.Utils.Converters
{
    /// <summary>
    /// Converter class converting null objects to bool objects.
    /// </summary>
    public partial class NullToBoolConverter : IValueConverter
    {
        /// <inheritdoc />
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        { 
            try
            {
                return value != null;
            }
            catch(Exception exc)
            {
                // A failure is traced with its message and stack trace, and null is returned
                // instead of a bool.
                Trace.TraceInformation($"Exception in NullToBoolConverter;Convert: {exc.Message}");                
                Trace.TraceInformation(exc.StackTrace);                

                return null;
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
