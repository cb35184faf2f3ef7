/*
 * Gives each receipt list item a screen-reader description, built from a translated format string
 * filled with the receipt's name, creation date, formatted size and file extension. It also
 * reports swipe gestures on the item to the analytics service.
 */
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Models;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils.Converters;
using FENVOVEL.ViewModels;

namespace FENVOVEL.Controls;

public partial class ReceiptItemControl : ContentView
{
    public ReceiptItemControl()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // Runs on every binding-context change, so a recycled item is described again; contexts
        // that are not a Receipt leave the description untouched.
        if (BindingContext is Receipt receipt)
        {
            try
            {
                var translationService = App.Services.GetRequiredService<ITranslationService>();
                var accessibilityText = translationService.Translate("Receipt_Item_Accessibility");
                var fileType = string.Empty;

                // Types other than Jpg, Png and Pdf keep the extension empty.
                switch (receipt.Type)
                {
                    case FileType.Jpg:
                        fileType = ".jpg";
                        break;
                    case FileType.Png:
                        fileType = ".png";
                        break;
                    case FileType.Pdf:
                        fileType = ".pdf";
                        break;
                }
                // The translated text must use placeholders {0} to {3} in this order; the date
                // shows day, full month name and year in the current culture.
                string finalText = string.Format(accessibilityText, receipt.Name, receipt.CreationTime.ToString("dd-MMMM-yyyy"), ByteSizeConverter.Convert(receipt.FileSize), fileType);
                SemanticProperties.SetDescription(receiptItem, finalText);
            }
            catch
            {
            }
        }
    }
    private void SwipeView_OnSwipeStarted(object? sender, SwipeStartedEventArgs e)
    {
        // Falls back to 0 when the binding context is not a ReceiptsViewModel or its list is null.
        var receiptCount = (BindingContext as ReceiptsViewModel)?.Receipts?.Count ?? 0;
        var amplitudeService = App.Services.GetRequiredService<IAnalyticsService>();
        amplitudeService.TrackEvent("UX Vraagstuk", "Swipe in de lijst Kassabon", receiptCount.ToString());
    }
}
