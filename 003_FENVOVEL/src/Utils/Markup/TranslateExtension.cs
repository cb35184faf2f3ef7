/*
 * XAML markup extension that resolves a translation key through the translation service. It can
 * append an accessibility trait, which AddTrait adds only on iOS.
 */
using FENVOVEL.Services.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Utils.Markup
{
    /// <summary>
    /// Lets the key be given as the extension's positional argument, as in {Translate Some_Key}.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public string TraitName { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A missing key returns an empty string without resolving the service.
            if (Text == null)
                return string.Empty;

            var translationService = App.Services.GetRequiredService<ITranslationService>();
            
            var result = translationService.Translate(Text);

            // TraitName is itself a translation id; when it is blank, the translated text is
            // returned without a trait.
            if (!string.IsNullOrEmpty(TraitName))
                result = result.AddTrait(TraitName);

            return result;
        }
    }
}
