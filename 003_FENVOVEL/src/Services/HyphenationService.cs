/*
 * Inserts soft hyphens into Dutch text with NHyphenator, using pattern and exception lists read
 * from embedded resources. The constructor loads both files, appends a few extra exception words,
 * and stores the results. It then builds a `Hyphenator` that is given this same instance as its
 * loader, so `LoadPatterns` and `LoadExceptions` return those stored strings. When either resource
 * fails to load, no hyphenator is created and text passes through unchanged.
 */
using BraroNix.Logging;
using NHyphenator;
using NHyphenator.Loaders;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.Services
{
    public class HyphenationService : IHyphenationService, IHyphenatePatternsLoader
    {

        /// <summary>
        /// A soft hyphen stays invisible unless the renderer breaks the word at that point.
        /// </summary>
        private const string HyphenationCharacter = "\u00AD"; // = hyphenation character
        private readonly Hyphenator _hyphenator;
        private readonly string _hyphPatterns, _hyphExceptions;

        public HyphenationService()
        {
            var assembly = "FENVOVEL.Resources.Hyphenation";

            // The resource names combine with the prefix to give, for example,
            // "FENVOVEL.Resources.Hyphenation.hyph-nl.pat.txt".
            var patternsLoaded = TryLoadTextFromFile(assembly, "hyph-nl.pat.txt", out var hyphPatternsTemp);
            var exceptionsLoaded = TryLoadTextFromFile(assembly, "hyph-nl.hyp.txt", out var hyphExceptionsTemp);

            if (!patternsLoaded || !exceptionsLoaded)
            {
                return;
            }

            // Add custom exceptions to existing exceptions
            var customExceptions = new List<string>() { "veiligheids-risico", "vertegen-woordigingen" };
            // The hyphen in each entry marks the only allowed break point for that word.
            LoadCustomExceptions(ref hyphExceptionsTemp, customExceptions);

            // These fields must be set before the `Hyphenator` is constructed, because it reads
            // them through this instance's loader methods.
            _hyphPatterns = hyphPatternsTemp;
            _hyphExceptions = hyphExceptionsTemp;

            // Words shorter than 5 characters are left whole, and no part of a split word may be
            // shorter than 3 characters.
            _hyphenator = new Hyphenator(this, HyphenationCharacter, defaultMinimalWordLength: 5, defaultMinimalHyphenatedPartLength: 3, hyphenateCompoundWords: true, ignoreExceptionsOnStartEnd: true);
        }

        public string HyphenateText(string text)
        {
            if (_hyphenator == null)
            {
                return text;
            }

            // Enter text to be hyphenated (in this case Dutch)
            return _hyphenator.HyphenateText(text);
        }

        public string LoadExceptions()
        {
            return _hyphExceptions;
        }

        public string LoadPatterns()
        {
            return _hyphPatterns;
        }

        /// <summary>
        /// Each word is appended after a newline, so existing exceptions "a-b" become
        /// "a-b\nveiligheids-risico\nvertegen-woordigingen". `ref` is needed because strings are
        /// immutable.
        /// </summary>
        private void LoadCustomExceptions(ref string exceptions, IList<string> customExceptions)
        {
            var sb = new StringBuilder();
            customExceptions
                .ToList()
                .ForEach(x =>
                {
                    sb.Append($"\n{x}");
                });

            exceptions += sb.ToString();
        }
        
        private bool TryLoadTextFromFile(string path, string fileName, out string result)
        {
            result = string.Empty;
            var assembly = GetType().Assembly;

            var embeddedFilePath = $"{path}.{fileName}";

            try
            {
                // A missing resource yields a null stream, and the `StreamReader` constructor
                // throws on it, which ends in the catch below.
                using (var stream = new StreamReader(assembly.GetManifestResourceStream(embeddedFilePath)))
                {
                    result = stream.ReadToEnd();
                }

                return true;
            }
            catch (Exception ex)
            {
                Logging.Log(LogLevel.Error, $"Failed loading embedded file {path}.{fileName}, exception: {ex.Message}");
                return false;
            }
        }
    }
}
