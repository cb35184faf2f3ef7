using System;
using System.Collections;
using System.Globalization;

namespace FENVOVEL.Utils.Converters {
    /// <summary>
    /// Returns true for a non-empty IList and, for any other value, true when it is not null; an
    /// empty list or array gives false, while an empty string gives true.
    /// </summary>
    public class NullToBoolConverter : Microsoft.Maui.Controls.IValueConverter {
        public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
            => (value as IList) is { } valueAsIList
                ? valueAsIList != null && valueAsIList.Count >= 1
                : value != null;

        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture) 
            => throw new NotImplementedException();
    }
}
