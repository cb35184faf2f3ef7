/*
 * Supported languages, each with code, display name and resource key attributes; NLD is both the
 * declared DefaultValue and value 0.
 */
using FENVOVEL.Utils.Attributes;

namespace FENVOVEL.Resources;

/// <summary>
/// Define language options
/// </summary>
[System.ComponentModel.DefaultValue(Language.NLD)]
public enum Language
{
    [LanguageCode("nl"), DisplayName("Nederlands"), ResourceKey("nl")]
    NLD,
    [LanguageCode("en"), DisplayName("English"), ResourceKey("en")]
    ENG
}
