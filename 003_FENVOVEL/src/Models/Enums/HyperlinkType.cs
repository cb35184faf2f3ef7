/*
 * Nine link kinds, from Website through Facebook; Website is the zero default.
 */
namespace FENVOVEL.Models.Enums
{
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
}
