using System;
using CoreEffects = FENVOVEL.Effects;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FENVOVEL.Resources;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils.Markup;
using FENVOVEL.Utils.Converters;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReceiptItemControl : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:FENVOVEL.Controls.ReceiptItemControl"/> class.
        /// </summary>
        public ReceiptItemControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles changes to the binding context and updates accessibility properties accordingly.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext is Models.Receipt receipt)
            {
                try
                {
                    // Throws if the service is not registered; the catch below absorbs it.
                    var translationService = App.Services.GetRequiredService<ITranslationService>();
                    // The translated pattern takes name, date and size as {0}, {1} and {2}. The
                    // date spells out the month for screen readers, unlike the numeric date shown
                    // on screen.
                    var localizedText = string.Format(
                        translationService.Translate(Translations.Receipt_Item_Accessibility),
                        receipt.Name,
                        receipt.CreationTime.ToString("dd-MMMM-yyyy"),
                        ByteSizeConverter.Convert(receipt.FileSize)
                    );
                    // Replaces the name bound in XAML with fuller spoken text. If anything above
                    // throws, the bound name stays.
                    AutomationProperties.SetName(receiptItem, localizedText);
                }
                catch
                {
                    // Keep the bound accessibility name if the localized text cannot be built.
                }
            }
        }
    }
}
