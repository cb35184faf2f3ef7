/*
 * Chooses a link icon by HyperlinkIconType. External and Email have their own image files, and
 * every other member uses link_next.png.
 */
using System.Globalization;
using FENVOVEL.Utils.Enums;

namespace FENVOVEL.Utils.Converters
{
    public class HyperlinkTypeToIconConverter : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Null or a non-enum value also falls back to link_next.png, the same icon used for
            // unmatched members.
            if (value is not HyperlinkIconType type)
                return ImageSource.FromFile("link_next.png");

            return type switch
            {
                HyperlinkIconType.External => ImageSource.FromFile("link_external.png"),
                HyperlinkIconType.Email => ImageSource.FromFile("link_email.png"),
                _ => ImageSource.FromFile("link_next.png")
            };
        }

        /// <summary>
        /// One-way only: binding back throws.
        /// </summary>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
