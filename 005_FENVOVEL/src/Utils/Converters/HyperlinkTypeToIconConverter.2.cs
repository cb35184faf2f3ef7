/*
 * Maps a hyperlink kind to the icon shown beside it. Because the match runs on the boxed value,
 * anything that is not one of the listed HyperlinkType members, including null, gets the generic
 * fallback icon. Twitter maps to the "icon_x" name.
 */
using FENVOVEL.Models.Enums;
using System;
using System.Globalization;

namespace FENVOVEL.Utils.Converters {
    public class HyperlinkTypeToIconConverter : Microsoft.Maui.Controls.IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value switch
            {
                HyperlinkType.ExternalMap => "icon_5085_no_route",
                HyperlinkType.Phone => "icon_3933_telefoon",
                HyperlinkType.Email => "icon_2012_email",
                HyperlinkType.Fax => "icon_2007_printer",
                HyperlinkType.Twitter => "icon_x",
                HyperlinkType.WhatsApp => "icon_0000_whatsapp",
                HyperlinkType.Instagram => "icon_0000_instagram",
                HyperlinkType.Facebook => "icon_0000_facebook",
                _ => "icon_3914_melding"
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotImplementedException();
    }
}
