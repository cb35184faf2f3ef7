/*
 * Link data: a title, a subtitle, a URL, optional coordinates, a link type and a command.
 */
using System.Windows.Input;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Models;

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
