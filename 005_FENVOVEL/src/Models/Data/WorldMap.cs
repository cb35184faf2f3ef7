/*
 * Holds the thumbnail image URL, the full image URL and the HTML zip URL of the world map.
 */
namespace FENVOVEL.Models.Data;

public class WorldMap
{
    public string ImageThumbUrl { get; set; }
    public string ImageFullUrl { get; set; }
    public string HtmlZipUrl { get; set; }
}
