using System;

namespace FENVOVEL.Utils.Attributes
{
    /// <summary>
    /// The language code of a language option, e.g. "nl".
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LanguageCodeAttribute : Attribute
    {
        public string LanguageCode { get; }

        public LanguageCodeAttribute(string languageCode)
        {
            LanguageCode = languageCode;
        }
    }

    /// <summary>
    /// The name of a language option as shown to the user.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DisplayNameAttribute : Attribute
    {
        public string DisplayName { get; }

        public DisplayNameAttribute(string displayName)
        {
            DisplayName = displayName;
        }
    }
}
