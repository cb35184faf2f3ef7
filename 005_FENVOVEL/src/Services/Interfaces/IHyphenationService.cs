namespace FENVOVEL.Services.Interfaces;

/// <summary>
/// Provides hyphenation of text strings.
/// </summary>
public interface IHyphenationService
{
    /// <summary>
    /// Returns <paramref name="text"/> with hyphenation applied.
    /// </summary>
    string HyphenateText(string text);
}
