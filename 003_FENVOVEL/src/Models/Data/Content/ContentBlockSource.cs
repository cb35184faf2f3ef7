/*
 * Tags where a content block came from; some members have explicit numbers.
 */
namespace FENVOVEL.Models.Data.Content
{
    public enum ContentBlockSource
    {
        Default,
        CountryBz,
        CountryDouane,
        EmergencyInfo,
        MoreBzContent,
        /// <summary>
        /// Explicit values leave 5 and 7 unassigned. The members after 8 continue 9 through 12.
        /// </summary>
        MoreDouaneContent = 6,
        MoreDouaneBorderControl = 8,
        MoreContact,
        Embassy,
        NewsItem,
        MoreAbout
    }
}
