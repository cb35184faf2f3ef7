/*
 * Passes a ContentTextStyle value through unchanged. Null, or any value of another type, is
 * replaced by ContentTextStyle.Paragraph.
 */
namespace FENVOVEL.Utils.Converters
{
    using System.Globalization;
    using FENVOVEL.Utils.Constants;
    using FENVOVEL.Utils.Enums;

    /// <summary>
    /// converter class used for setting html labelstyle.
    /// </summary>
    public class HtmlStyleConverter : IValueConverter
    {

        /// <inheritdoc />
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            try
            {
                // null falls back onto default
                if (value is not ContentTextStyle contentTextStyle)
                    return ContentTextStyle.Paragraph;

                return contentTextStyle;
            }
            catch (Exception exc)
            {
                // This path logs and tracks the message, then returns the resource stored under
                // the default content text style key instead of an enum value. The result is null
                // when no application exists.
                LogHelper.TraceErrorAndTrackMessage($"Exception in HtmlStyleConverter;convert: {exc.Message}");

                return Application.Current?.Resources[Constant.DefaultContentTextStyle];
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
