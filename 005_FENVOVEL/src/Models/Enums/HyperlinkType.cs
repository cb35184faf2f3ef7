/*
 * Link kinds; Website is 0, so an unset value reads as Website.
 */
namespace FENVOVEL.Models.Enums;

public enum HyperlinkType
{
    Website,
    ExternalMap,
    Phone,
    Email,
    Fax,
    WhatsApp,
    Twitter,
    Instagram,
    Facebook
}
