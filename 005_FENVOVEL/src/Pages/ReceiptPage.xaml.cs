/*
 * Builds a receipt page whose title follows string messages sent on the "ReceiptTitle" channel.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.PdfViewer;

namespace FENVOVEL.Pages;

public partial class ReceiptPage : BasePage
{
    public ReceiptPage()
    {
        InitializeComponent();

        // The weak registration does not keep the page alive, and each received string replaces
        // Title.
        WeakReferenceMessenger.Default.Register<string, string>(this, "ReceiptTitle", (_, title) => Title = title);
    }
}
