using FENVOVEL.Services.Languages;
using FENVOVEL.Utils.Attributes;

namespace FENVOVEL.Resources
{
    /// <summary>
    /// ENG = "English" and NLD "Dutch"
    /// The string between the quotes is the language code.
    /// </summary>
    [System.ComponentModel.DefaultValue(Language.NLD)]
    public enum Language
    {
        /// <summary>
        /// Declaration order fixes the numeric values, so reordering members changes NLD from zero
        /// and shifts stored or compared values.
        /// </summary>
        [LanguageCode("nl")]
        [DisplayName("Nederlands")]
        [ResourceKey("nl")]
        NLD,
        /// <summary>
        /// The LanguageCode, DisplayName and ResourceKey attributes are read per member, so a new
        /// language needs all three.
        /// </summary>
        [LanguageCode("en")]
        [DisplayName("English")]
        [ResourceKey("en")]
        ENG
    }
}
