/*
 * Turns plain text into text with invisible break points by running it through an NHyphenator
 * Hyphenator. The constructor reads a pattern file and an exception file from embedded resources,
 * appends two extra exception words, and creates the Hyphenator with this object as its loader, so
 * the library gets its data back through LoadPatterns and LoadExceptions. If either file fails to
 * load, no Hyphenator is made and HyphenateText hands back its input unchanged.
 */
using BraroNix.Logging;
using FENVOVEL.Models;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using NHyphenator;
using NHyphenator.Loaders;
using System.Text;

namespace FENVOVEL.Services;

public class HyphenationService : IHyphenationService, IHyphenatePatternsLoader
{
    private const string HyphenationCharacter = "\u00AD"; // invisible unicode character used to break words

    private readonly Hyphenator _hyphenator;
    private readonly string _hyphPatterns;
    private readonly string _hyphExceptions;

    public HyphenationService()
    {
        // Together with the next line this gives the resource namespace
        // FENVOVEL.Resources.Hyphenation; the file name is appended with a dot in
        // TryLoadTextFromFile.
        var resourcePath = "FENVOVEL.Resources";
        resourcePath += ".Hyphenation";
        bool succesReadingPatters = TryLoadTextFromFile(resourcePath, "hyph-nl.pat.txt", out string hyphPatterns);
        bool succesReadingExceptions = TryLoadTextFromFile(resourcePath, "hyph-nl.hyp.txt", out string hyphExceptions);

        if(succesReadingPatters && succesReadingExceptions)
        {
            // The extra words are added to the loaded exception text before it is stored, so the
            // Hyphenator sees them together with the file's own entries.
            LoadCustomExceptions(ref hyphExceptions, [ "veiligheids-risico", "vertegen-woordigingen" ]);

            // The fields are assigned before the Hyphenator is created because it is given this
            // object and reads the data through the two loader methods.
            _hyphPatterns = hyphPatterns;
            _hyphExceptions = hyphExceptions;
            _hyphenator = new Hyphenator(this, 
                                        HyphenationCharacter, 
                                        5, 
                                        3, 
                                        hyphenateCapitalized: true, 
                                        hyphenateUppercase: true);
        }
    }

    public string HyphenateText(string text)
    {
        // Null here means a resource failed to load in the constructor, so the text passes through
        // untouched.
        return _hyphenator != null ? _hyphenator.HyphenateText(text) : text;
    }

    public string LoadExceptions() => _hyphExceptions;

    public string LoadPatterns() => _hyphPatterns;

    /// <summary>
    /// Append the given exceptions to exceptions string.
    /// </summary>
    private void LoadCustomExceptions(ref string exceptions, IList<string> customExceptions)
    {
        StringBuilder exceptionsStringBuilder = new();
        // Each word gets its own line: for two words the text gains "\n" + first + "\n" + second.
        customExceptions.ToList().ForEach(x => exceptionsStringBuilder.Append($"\n{x}"));
        exceptions += exceptionsStringBuilder.ToString();
    }

    /// <summary>
    ///     Loads the contents of the given embedded resource as text.
    /// </summary>
    /// <param name="path">Namespace of the embedded resource</param>
    /// <param name="fileName">File name of the resource.</param>
    /// <param name="result">The resource in string format.</param>
    /// <returns>If sucessfull or not</returns>
    private bool TryLoadTextFromFile(string path, string fileName, out string result)
    {
        result = string.Empty;
        var assembly = GetType().Assembly;
        var fullFilePath = path + "." + fileName;

        try
        {
            // GetManifestResourceStream returns null for an unknown resource name, which makes
            // StreamReader throw; that lands in the catch and yields false.
            using var stream = new StreamReader(assembly.GetManifestResourceStream(fullFilePath));
            result = stream.ReadToEnd();

            return true;
        }
        catch (Exception exception)
        {
            Logging.Log(LogLevel.Error, $"Failed loading embedded file {path}.{fileName}, exception: {exception.Message}");
            return false;
        }
    }
}
