/*
 * Language choices; Dutch and English carry ResourceKey codes, but System carries none.
 */
using FENVOVEL.Utils.Attributes;

namespace FENVOVEL.Models.Enums;

public enum PreferredLanguage
{
    System,
    [ResourceKey("nl")]
    Dutch,
    [ResourceKey("en")]
    English
}
