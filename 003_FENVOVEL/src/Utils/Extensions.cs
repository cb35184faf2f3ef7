/*
 * Shared extension helpers: file type detection for picked files, iOS accessibility traits
 * appended to labels, HTML and text clean-up, theme mapping, finding the visible page, enum
 * attribute lookup and search normalization. AddTrait keeps a process-wide cache of translated
 * trait names in _traitNames, filled on first use through the translation service resolved from
 * App.Services.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using BraroNix.Extensions;
using BraroNix.SystemInfo;
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Services.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FENVOVEL.Utils
{
    public static class Extensions
    {
        /// <summary>
        /// Maps a translation id to its translated trait name. It is concurrent so AddTrait can run
        /// on several threads. Nothing here removes entries, so a cached name stays for the life of
        /// the process.
        /// </summary>
        private static ConcurrentDictionary<string, string> _traitNames = new ConcurrentDictionary<string, string>();

        public static Models.Enums.FileType ToFileType(this FileResult fileResult)
        {
            var fileName = fileResult?.FileName ?? "";
            var contentType = fileResult?.ContentType ?? "";

            var fileType = Models.Enums.FileType.Unknown;

            // Content type checks run in the order jpg/jpeg, png, pdf, and each match overrides
            // the earlier one. They are case-sensitive substring tests, so "image/jpeg" gives Jpg.
            fileType = contentType.Contains("jpg") ||
                       contentType.Contains("jpeg")
                ? Models.Enums.FileType.Jpg
                : fileType;
            fileType = contentType.Contains("png")
                ? Models.Enums.FileType.Png
                : fileType;
            fileType = contentType.Contains("pdf")
                ? Models.Enums.FileType.Pdf
                : fileType;

            // The file name is only consulted when the content type matched nothing, and it can
            // only give Jpg or Png. So "scan.png" with an empty content type gives Png, while a
            // PDF is recognised by content type alone.
            if (fileType == Models.Enums.FileType.Unknown)
            {
                fileType = fileName.Contains(".jpg") ||
                           fileName.Contains(".jpeg")
                    ? Models.Enums.FileType.Jpg
                    : fileType;
                fileType = fileName.Contains(".png")
                    ? Models.Enums.FileType.Png
                    : fileType;
            }

            return fileType;
        }

        public static string AddTrait(this string value, string translationId = null)
        {
            // On every platform except iOS the value comes back unchanged.
            if (SystemInfo.Platform != BraroNix.SystemInfo.Platform.iOS)
                return value;

            // A null, empty or blank id falls back to the generic button trait.
            translationId = !string.IsNullOrWhiteSpace(translationId) ? translationId : "Trait_Button";

            // On a cache miss the trait is translated and stored. If two threads race, TryAdd
            // keeps the first stored value, but each caller still uses the translation it fetched
            // itself.
            if (!_traitNames.ContainsKey(translationId) || !_traitNames.TryGetValue(translationId, out string traitName))
            {
                var translationService = App.Services.GetRequiredService<ITranslationService>();

                traitName = translationService.Translate(translationId);
                _traitNames.TryAdd(translationId, traitName);
            }

            // For example, "Save" with the trait "button" becomes "Save, button".
            return value + ", " + traitName;
        }

        public static string StripHtml(this string text)
        {
            if (text == null)
                return "";

            // Removes everything from "<" up to the next ">", so "<b>Hi</b>" becomes "Hi".
            // Entities such as &amp; are left as text.
            return Regex.Replace(text, "<[^>]*>", string.Empty);
        }

        public static string ReplaceAllButFirst(this string text, string search, string replace)
        {
            if (!string.IsNullOrEmpty(text))
            {
                // The first match is found case-insensitively and kept together with everything
                // before it; the Replace on the rest is ordinal and case-sensitive. Example:
                // "a-b-c" with "-" and " " keeps "a-", turns "b-c" into "b c" and returns "a-b c".
                var firstOccurrence = text.Substring(0, text.IndexOf(search, StringComparison.InvariantCultureIgnoreCase) + search.Length);
                return firstOccurrence + text.Substring(firstOccurrence.Length).Replace(search, replace);
            }
            return text;
        }

        public static Models.Enums.ThemeType ToThemeType(this OSAppTheme value)
        {
            // Only Dark maps to Dark; Light and Unspecified both map to Light.
            if (value == OSAppTheme.Dark)
                return Models.Enums.ThemeType.Dark;

            return Models.Enums.ThemeType.Light;
        }

        public static Page GetCurrentPage(this Xamarin.Forms.Application app)
        {
            // Unwraps the visible page in a fixed order: the flyout detail, then the selected tab,
            // then the topmost modal page on that page's navigation, and finally the current page
            // of a NavigationPage.
            Page currentPage = app.MainPage;

            if (currentPage is FlyoutPage flyoutPage)
                currentPage = flyoutPage.Detail;

            if (currentPage is TabbedPage tabbedPage)
                currentPage = tabbedPage.CurrentPage;

            if (currentPage.Navigation?.ModalStack?.IsNullOrEmpty() == false)
                currentPage = currentPage.Navigation.ModalStack.Last();

            // A page that is not a NavigationPage is returned as it is.
            return (currentPage as NavigationPage)?.CurrentPage ?? currentPage;
        }

        /// <summary>
        /// Get an attribute (of the specific type) from an enum value.
        /// </summary>
        public static T GetAttribute<T>(this Enum enumValue) where T : Attribute
        {
            // Looks up the field named by the enum value's ToString, so the value must match
            // exactly one declared member. A combined flags value or an undeclared number has no
            // member, and First throws. Returns null when the member lacks the attribute.
            return enumValue.GetType()
                            .GetMember(enumValue.ToString())
                            .First()
                            .GetCustomAttribute<T>();
        }

        /// <summary>
        /// Get an attribute (of the specific type) from an enum type.
        /// </summary>
        public static T GetAttribute<T>(this Type enumType) where T : Attribute
        {
            // Reads the attribute from the enum type itself, not from its members; the result is
            // null when the attribute is absent.
            return enumType.GetCustomAttribute<T>();
        }

        /// <summary>
        /// Returns the input string with the normal string replaced and accent characters removed (for example for search methods)
        /// </summary>
        public static string GetNormalizedValue(this string input) => Regex.Replace(input.Normalize(NormalizationForm.FormD), @"[^A-Za-z| ]", string.Empty).Trim().Replace(" ", "-").ToLower();
    }
}
