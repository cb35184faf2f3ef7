// Stand-in for the NuGet package NHyphenator (not served here).
// The loader contract: the Hyphenator asks it once, at construction, for the TeX-style pattern
// text and for the exceptions text.

namespace NHyphenator.Loaders;

/// <summary>
/// Supplies the hyphenation data to a <see cref="Hyphenator"/>.
/// </summary>
public interface IHyphenatePatternsLoader
{
    /// <summary>
    /// TeX-style Liang patterns, whitespace separated (e.g. <c>.ab4c</c>, <c>2n1t</c>);
    /// '%' starts a comment that runs to the end of the line.
    /// </summary>
    string LoadPatterns();

    /// <summary>
    /// Exception words, whitespace separated (usually one a line), with '-' at each allowed break
    /// (e.g. <c>lands-taal</c>); '%' starts a comment. May be empty.
    /// </summary>
    string LoadExceptions();
}
