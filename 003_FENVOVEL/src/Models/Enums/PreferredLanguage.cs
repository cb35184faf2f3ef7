/*
 * Language choices; Dutch and English carry keys "nl" and "en", System none.
 */
using FENVOVEL.Utils.Attributes;

namespace FENVOVEL.Models.Enums
{
    public enum PreferredLanguage
    {
        System,
        [ResourceKey("nl")]
        Dutch,
        [ResourceKey("en")]
        English
    }
}
