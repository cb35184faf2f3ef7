/*
 * Tags where a content block comes from; the explicit values leave 5 and 7 unused, so MoreAbout is
 * 12.
 */
namespace FENVOVEL.Models.Data.Content;

public enum ContentBlockSource
{
    Default,
    CountryBz,
    CountryDouane,

    // Emergency
    EmergencyInfo,
    // More
    MoreBzContent,
    MoreDouaneContent = 6, 
    MoreDouaneBorderControl = 8,
    MoreContact,
    Embassy,
    NewsItem,
    MoreAbout
}
