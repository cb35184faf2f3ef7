/*
 * Holds a thumbnail image URL, a full image URL and an HTML zip URL.
 */
namespace FENVOVEL.Models.Data
{
	public class WorldMap
    {
		public string ImageThumbUrl { get; set; }
		public string ImageFullUrl { get; set; }
        public string HtmlZipUrl { get; set; }
        
    }
}
