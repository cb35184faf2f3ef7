// Stand-in for the NuGet package NHyphenator (not served here).
// Real Liang (TeX) pattern hyphenation: reads the patterns and exceptions from an
// IHyphenatePatternsLoader, then inserts a hyphenate symbol (e.g. a soft hyphen) at the allowed
// break points of every word in a text. Words are runs of letters; every other character is kept
// as it is. Exceptions (matched case-insensitively) override the patterns.

using System.Text;
using NHyphenator.Loaders;

namespace NHyphenator;

/// <summary>
/// Hyphenates text with TeX-style Liang patterns and an exception list.
/// </summary>
public class Hyphenator
{
    private readonly string _hyphenateSymbol;
    private readonly int _minWordLength;
    private readonly int _minLetterCount;
    private readonly bool _hyphenateCapitalized;
    private readonly bool _hyphenateUppercase;

    // Pattern letters -> inter-letter values (length = letters + 1).
    private readonly Dictionary<string, int[]> _patterns = new(StringComparer.Ordinal);
    private readonly Dictionary<string, int[]>.AlternateLookup<ReadOnlySpan<char>> _patternLookup;
    private readonly int _maxPatternLength;

    // Lower-case word -> letter indexes before which a break is allowed.
    private readonly Dictionary<string, int[]> _exceptions = new(StringComparer.Ordinal);

    /// <param name="loader">Source of the pattern and exception texts.</param>
    /// <param name="hyphenateSymbol">Inserted at each break (e.g. "\u00AD", a soft hyphen).</param>
    /// <param name="defaultMinimalWordLength">Words with fewer letters are left alone.</param>
    /// <param name="defaultMinimalHyphenatedPartLength">
    /// Fewest letters kept before the first break and after the last break of a word
    /// (TeX's left/right hyphen minimum).
    /// </param>
    /// <param name="hyphenateCapitalized">Hyphenate words that start with a capital (e.g. "Nederland").</param>
    /// <param name="hyphenateUppercase">Hyphenate words written all in capitals (e.g. "AMBASSADE").</param>
    public Hyphenator(IHyphenatePatternsLoader loader,
                      string hyphenateSymbol = "\u00AD",
                      int defaultMinimalWordLength = 5,
                      int defaultMinimalHyphenatedPartLength = 3,
                      bool hyphenateCapitalized = false,
                      bool hyphenateUppercase = false)
    {
        ArgumentNullException.ThrowIfNull(loader);

        _hyphenateSymbol = hyphenateSymbol ?? "\u00AD";
        _minWordLength = Math.Max(1, defaultMinimalWordLength);
        _minLetterCount = Math.Max(1, defaultMinimalHyphenatedPartLength);
        _hyphenateCapitalized = hyphenateCapitalized;
        _hyphenateUppercase = hyphenateUppercase;

        foreach (var token in Tokens(loader.LoadPatterns()))
        {
            AddPattern(token);
        }
        _maxPatternLength = _patterns.Count == 0 ? 0 : _patterns.Keys.Max(k => k.Length);
        _patternLookup = _patterns.GetAlternateLookup<ReadOnlySpan<char>>();

        foreach (var token in Tokens(loader.LoadExceptions()))
        {
            AddException(token);
        }
    }

    /// <summary>
    /// Returns <paramref name="text"/> with the hyphenate symbol inserted at each allowed break of
    /// each word. Non-letter characters are copied unchanged.
    /// </summary>
    public string HyphenateText(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        var result = new StringBuilder(text.Length + text.Length / 4);
        int i = 0;
        while (i < text.Length)
        {
            if (!char.IsLetter(text[i]))
            {
                result.Append(text[i]);
                i++;
                continue;
            }

            int start = i;
            while (i < text.Length && char.IsLetter(text[i]))
            {
                i++;
            }
            AppendHyphenatedWord(result, text.AsSpan(start, i - start));
        }
        return result.ToString();
    }

    private void AppendHyphenatedWord(StringBuilder result, ReadOnlySpan<char> word)
    {
        bool[] breaks = ShouldHyphenate(word) ? FindBreaks(word) : null;
        if (breaks == null)
        {
            result.Append(word);
            return;
        }

        for (int k = 0; k < word.Length; k++)
        {
            if (breaks[k])
            {
                result.Append(_hyphenateSymbol);
            }
            result.Append(word[k]);
        }
    }

    private bool ShouldHyphenate(ReadOnlySpan<char> word)
    {
        if (word.Length < _minWordLength || word.Length < 2 * _minLetterCount)
        {
            return false;
        }

        bool allUpper = true;
        foreach (var c in word)
        {
            if (!char.IsUpper(c))
            {
                allUpper = false;
                break;
            }
        }
        if (allUpper)
        {
            return _hyphenateUppercase;
        }
        if (char.IsUpper(word[0]))
        {
            return _hyphenateCapitalized;
        }
        return true;
    }

    /// <summary>
    /// breaks[k] is true when a break is allowed before letter k. Null when there is none.
    /// </summary>
    private bool[] FindBreaks(ReadOnlySpan<char> word)
    {
        int n = word.Length;
        var lower = new char[n];
        for (int k = 0; k < n; k++)
        {
            lower[k] = char.ToLowerInvariant(word[k]);
        }

        var breaks = new bool[n];
        bool any = false;

        if (_exceptions.TryGetValue(new string(lower), out var positions))
        {
            foreach (var p in positions)
            {
                if (p >= _minLetterCount && p <= n - _minLetterCount)
                {
                    breaks[p] = any = true;
                }
            }
            return any ? breaks : null;
        }

        if (_maxPatternLength == 0)
        {
            return null;
        }

        // Liang: the word framed by dots; values[j] sits before dotted[j].
        var dotted = new char[n + 2];
        dotted[0] = '.';
        lower.CopyTo(dotted, 1);
        dotted[n + 1] = '.';
        var values = new int[dotted.Length + 1];

        ReadOnlySpan<char> span = dotted;
        for (int start = 0; start < dotted.Length; start++)
        {
            int maxLen = Math.Min(_maxPatternLength, dotted.Length - start);
            for (int len = 1; len <= maxLen; len++)
            {
                if (_patternLookup.TryGetValue(span.Slice(start, len), out var pv))
                {
                    for (int j = 0; j < pv.Length; j++)
                    {
                        if (pv[j] > values[start + j])
                        {
                            values[start + j] = pv[j];
                        }
                    }
                }
            }
        }

        // Break before letter k of the word = before dotted[k + 1].
        for (int k = _minLetterCount; k <= n - _minLetterCount; k++)
        {
            if ((values[k + 1] & 1) == 1)
            {
                breaks[k] = any = true;
            }
        }
        return any ? breaks : null;
    }

    private void AddPattern(string token)
    {
        var letters = new StringBuilder(token.Length);
        var values = new List<int> { 0 };
        foreach (var c in token)
        {
            if (c >= '0' && c <= '9')
            {
                values[^1] = c - '0';
            }
            else
            {
                letters.Append(char.ToLowerInvariant(c));
                values.Add(0);
            }
        }
        if (letters.Length > 0)
        {
            _patterns[letters.ToString()] = values.ToArray();
        }
    }

    private void AddException(string token)
    {
        var letters = new StringBuilder(token.Length);
        var positions = new List<int>();
        foreach (var c in token)
        {
            if (c == '-')
            {
                if (letters.Length > 0)
                {
                    positions.Add(letters.Length);
                }
            }
            else
            {
                letters.Append(char.ToLowerInvariant(c));
            }
        }
        if (letters.Length > 0)
        {
            // A later entry for the same word replaces the earlier one.
            _exceptions[letters.ToString()] = positions.Where(p => p < letters.Length).Distinct().ToArray();
        }
    }

    /// <summary>
    /// Whitespace-separated tokens, with '%' comments (to the end of the line) dropped.
    /// </summary>
    private static IEnumerable<string> Tokens(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            yield break;
        }

        foreach (var rawLine in text.Split('\n'))
        {
            var line = rawLine;
            int comment = line.IndexOf('%');
            if (comment >= 0)
            {
                line = line[..comment];
            }
            foreach (var token in line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                yield return token;
            }
        }
    }
}
