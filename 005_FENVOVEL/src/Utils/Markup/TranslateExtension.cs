/*
 * XAML markup extension that returns the translation of Text, optionally with an accessibility
 * trait appended.
 */
using Microsoft.Maui.Controls.Xaml;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.Utils.Markup;

/// <summary>
/// Text is the content property, so the key can be given positionally in the markup.
/// </summary>
[ContentPropertyAttribute(nameof(Text))]
public class TranslateExtension : IMarkupExtension
{
    public string? Text { get; set; } = null;

    public string? TraitName { get; set; } = null;

    public object ProvideValue(IServiceProvider serviceProvider)
    {
        if (Text == null)
        {
            // A missing key gives an empty string without calling the translation service.
            return string.Empty;
        }
        //Do the translation using our translations service
        var adapter = App.Services.GetRequiredService<ITranslationService>();
        var result = adapter.Translate(Text);
        if (!string.IsNullOrEmpty(TraitName))
        {
            // TraitName is a translation id, and AddTrait appends it only on iOS.
            result = result.AddTrait(TraitName);
        }
        return result;
    }
}
