/*
 * Holds a link: title, subtitle, URL, optional latitude and longitude, a HyperlinkType, and the
 * command run for it.
 */
using FENVOVEL.Models.Enums;
using System.Windows.Input;

namespace FENVOVEL.Models
{
    public class Hyperlink
    {
        public string Title { get; set; }

        public string SubTitle { get; set; }

        public string Url { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        public HyperlinkType HyperlinkType { get; set; }

        public ICommand HyperlinkCommand { get; set; }
    }
}
