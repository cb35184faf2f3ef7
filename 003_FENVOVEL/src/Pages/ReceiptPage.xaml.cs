/*
 * Hosts a PDF viewer for a receipt: the constructor builds the UI, sets the viewer's resource
 * lookup, retitles the page from "ReceiptTitle" messages, and leaves the page when the password
 * prompt is cancelled.
 */
using Syncfusion.SfImageEditor.XForms;
using System;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;

namespace FENVOVEL.Pages
{
    public partial class ReceiptPage : BasePage
    {
        public ReceiptPage()
        {
            InitializeComponent();

            // The manager is assigned through the type, not this instance, so the setting reaches
            // every viewer using it.
            Syncfusion.SfPdfViewer.XForms.PdfViewerResourceManager.Manager = new ResourceManager("FENVOVEL.Resources.Syncfusion.SfPdfViewer.XForms", GetType().GetTypeInfo().Assembly);

            // Any sender's string replaces the page title.
            MessagingCenter.Subscribe<object, string>(this, "ReceiptTitle", (sender, arg) =>
            {
                Title = arg;
            });
            SfPdfViewer.PasswordViewCancelButtonClicked += SfPdfViewer_PasswordViewCancelButtonClicked;
        }

        private void SfPdfViewer_PasswordViewCancelButtonClicked(object sender, EventArgs e)
        {
            // The handler is detached before leaving the page, so it cannot run twice for one
            // page.
            SfPdfViewer.PasswordViewCancelButtonClicked -= SfPdfViewer_PasswordViewCancelButtonClicked;
            Navigation.PopAsync();
        }
    }
}
