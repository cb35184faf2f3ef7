/*
 * Extension helpers for the UI layer: they classify a picked file by MIME type and then by name,
 * append a translated accessibility trait to text on iOS, strip tags, replace repeats of a
 * substring, map the app theme, find the page the user currently sees, read attributes from enum
 * members and types, and turn text into a lowercase hyphenated slug. Only AddTrait keeps state,
 * which is a shared cache of translated trait names.
 */
using System.Collections.Concurrent;
using System.Reflection;
using System.Text.RegularExpressions;
using BraroNix.Extensions;
using BraroNix.SystemInfo;
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;

#pragma warning disable CA1416

namespace FENVOVEL.Utils;

public static class Extensions
{
    /// <summary>
    /// Cache from translation id to translated trait text. AddTrait fills it lazily, and it may be
    /// read from any thread. Entries are only added, never replaced or removed.
    /// </summary>
    private static ConcurrentDictionary<string, string> _traitNames = new();

    public static FileType ToFileType(this FileResult fileResult)
    {
        var name = fileResult?.FileName ?? "";
        var mimeType = fileResult?.ContentType ?? "";
        var fileType = FileType.Unknown;
        // The checks run in order and each match overwrites the one before, so a MIME type
        // containing both "png" and "pdf" ends as Pdf. A null fileResult gives empty strings and
        // stays Unknown.
        fileType = mimeType.Contains("jpg") || mimeType.Contains("jpeg") ? FileType.Jpg : fileType;
        fileType = mimeType.Contains("png") ? FileType.Png : fileType;
        fileType = mimeType.Contains("pdf") ? FileType.Pdf : fileType;
        if (fileType == FileType.Unknown)
        {
            // Fallback to file extension
            fileType = name.Contains(".jpg") || name.Contains(".jpeg") ? FileType.Jpg : fileType;
            // The name fallback only knows JPG and PNG, so a PDF with no usable MIME type stays
            // Unknown.
            fileType = name.Contains(".png") ? FileType.Png : fileType;
        }
        return fileType;
    }

    public static string AddTrait(this string value, string translationId = null)
    {
        if (SystemInfo.Platform is not BraroNix.SystemInfo.Platform.IOS) return value;
        translationId = !string.IsNullOrWhiteSpace(translationId) ? translationId : "Trait_Button";

        // On a cache miss the text is translated and stored. Two threads that miss together may
        // both translate, and TryAdd keeps the first result. Example on iOS: "Play".AddTrait()
        // gives "Play, " followed by the translation of Trait_Button. Other platforms get the
        // value back unchanged.
        if (!_traitNames.ContainsKey(translationId) || !_traitNames.TryGetValue(translationId, out var traitName))
        {
            var translationService = App.Services.GetRequiredService<ITranslationService>();
            traitName = translationService.Translate(translationId);
            _traitNames.TryAdd(translationId, traitName);
        }

        return $"{value}, {traitName}";
    }

    public static string StripHtml(this string text) {
        // Removes each run from a < to the next >, so "<b>Hi</b>" becomes "Hi". Null gives an
        // empty string.
        var stripped = text is not null ? Regex.Replace(text, @"<[^>]*>", String.Empty) : "";
        return stripped;
    }

    public static string ReplaceAllButFirst(this string text, string search, string replace) {
        if (!string.IsNullOrEmpty(text)) {
            // The first match is found ignoring case, but Replace on the rest is case-sensitive.
            // Example: "a-b-c" with search "-" and replace "+" gives index 1, first "a-" and the
            // result "a-b+c".
            var index = text.IndexOf(search, StringComparison.InvariantCultureIgnoreCase);
            if (index < 0) return text;
            var first = text.Substring(0, index + search.Length);
            return first + text.Substring(first.Length).Replace(search, replace);
        }
        else return text;
    }

    public static ThemeType ToThemeType(this AppTheme value)
    {
        switch (value)
        {
            case AppTheme.Dark:
                return ThemeType.Dark;
            default:
                //Everything else is light mode (for now)
                return ThemeType.Light;
        }
    }

    public static Page GetCurrentPage(this Application app)
    {
        Page page = app.MainPage;

        if (page is FlyoutPage flyout)
            page = flyout.Detail;

        if (page is TabbedPage tabbed)
            page = tabbed.CurrentPage;

        // A modal on top of the stack wins over the tab or detail page. The result is then
        // unwrapped once more if it is a NavigationPage.
        if (page.Navigation?.ModalStack?.IsNullOrEmpty() == false)
            page = page.Navigation.ModalStack.Last();

        return (page as NavigationPage)?.CurrentPage ?? page;
    }

    /// <summary>
    /// Gets an attribute on an enum field value
    /// </summary>
    /// <typeparam name="T">The type of the attribute you want to retrieve</typeparam>
    /// <param name="enumValue">The enum value</param>
    /// <returns>The attribute of type T that exists on the enum value</returns>
    /// <example>string desc = myEnumVariable.GetAttribute<DescriptionAttribute>().Description;</example>
    public static T GetAttribute<T>(this Enum enumValue) where T : Attribute
    {
        // Looks up the member named by ToString. A value with no named member, such as an
        // undefined number, yields no members, and First then throws.
        return enumValue.GetType().GetMember(enumValue.ToString())
            .First().GetCustomAttribute<T>();
    }

    /// <summary>
    /// Reads the attribute from the type itself, not from one of its members.
    /// </summary>
    public static T GetAttribute<T>(this Type enumType) where T : Attribute
    {
        return enumType.GetCustomAttribute<T>();
    }

    public static string GetNormalizedValue(this string input) {
        // FormD splits an accented letter into its base letter plus a mark, so the regex drops the
        // mark but keeps the letter. Digits, hyphens and other signs are dropped too, while '|'
        // inside the class is kept. Example: " Café Noir" becomes "cafe-noir".
        var normalizedString = input.Normalize(System.Text.NormalizationForm.FormD);
        normalizedString = Regex.Replace(normalizedString, "[^A-Za-z| ]", string.Empty);
        normalizedString = normalizedString.Trim().Replace(" ", "-").ToLower();
        return normalizedString;
    }
}
