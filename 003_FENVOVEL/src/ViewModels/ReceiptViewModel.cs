/*
 * Shows one receipt passed in through Prepare, as an image or as an in-memory PDF depending on its
 * file type, and lets the user rename or delete it. Prepare must run before the commands are used:
 * it sets the title, picks the source through SetSource, creates both commands and stores the
 * receipt that the rename and delete handlers hand to the receipt service. A rename sends the new
 * title to other listeners through the weak-reference messenger. A successful delete closes the
 * page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BraroNix.Forms.Command;
using FENVOVEL.Models;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Models.Enums;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using CommunityToolkit.Mvvm.Messaging;

namespace FENVOVEL.ViewModels
{
    public class ReceiptViewModel : BaseViewModel<Receipt>
    {
        #region -- Private helpers --

        private ICommand renameReceiptCommand;
        private ICommand deleteReceiptCommand;
        private ImageSource imageSource;
        private MemoryStream pdfStream;
        private bool isPdf;

        private readonly IReceiptService _receiptService;

        /// <summary>
        /// Receipt given to Prepare. Both command handlers act on it, so it stays null until
        /// Prepare has run.
        /// </summary>
        private Receipt _receipt;

        #endregion

        #region -- Constructor --

        public ReceiptViewModel(IReceiptService receiptService)
        {
            _receiptService = receiptService;
        }

        #endregion

        #region -- Public helpers --

        public ICommand RenameReceiptCommand
        {
            get => renameReceiptCommand;
            private set
            {
                if (Equals(renameReceiptCommand, value))
                    return;

                renameReceiptCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand DeleteReceiptCommand
        {
            get => deleteReceiptCommand;
            private set
            {
                if (Equals(deleteReceiptCommand, value))
                    return;

                deleteReceiptCommand = value;
                OnPropertyChanged();
            }
        }

        public ImageSource ImageSource
        {
            get => imageSource;
            set
            {
                if (Equals(imageSource, value))
                    return;

                imageSource = value;
                OnPropertyChanged();
            }
        }

        public MemoryStream PdfStream
        {
            get => pdfStream;
            set
            {
                if (Equals(pdfStream, value))
                    return;

                pdfStream = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Private setter, because only SetSource decides which viewer is shown: true for PDF,
        /// false for JPG and PNG.
        /// </summary>
        public bool IsPdf
        {
            get => isPdf;
            private set
            {
                if (isPdf == value)
                    return;

                isPdf = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region -- Overrides --

        public override void Prepare(Receipt parameters)
        {
            base.Prepare(parameters);

            Title = parameters.Name;
            AnalyticsPageName = "AB06 Kassabon bekijken";

            SetSource(parameters.Type, parameters.FilePath);

            RenameReceiptCommand = new AsyncCommand(RenameReceiptAsync);
            DeleteReceiptCommand = new AsyncCommand(DeleteReceiptAsync);
            _receipt = parameters;
        }

        protected override void TrackViewCreatedEvent()
        {
            // Passes a copy of the page parameter dictionary's entries rather than the dictionary
            // itself. A null page name is sent as an empty string.
            AnalyticsService.TrackPage(AnalyticsPageName ?? string.Empty, new Dictionary<string, string>(AnalyticsPageParameterDictionary));
        }
        #endregion

        #region -- Private helpers --

        private async Task RenameReceiptAsync()
        {
            // The title follows the name on the receipt the service returns, and is then sent with
            // the token "ReceiptTitle" so registered listeners can update.
            var renameReceipt = await _receiptService.RenameReceiptAsync(_receipt);
            Title = renameReceipt.Name;
            WeakReferenceMessenger.Default.Send(Title, "ReceiptTitle");
        }

        private async Task DeleteReceiptAsync()
        {
            // The page closes only when the service reports that the delete succeeded. Otherwise
            // it stays open.
            if (await _receiptService.DeleteReceiptAsync(_receipt))
            {
                await NavigationService.CloseAsync(true);
            }
        }

        /// <summary>
        /// Any file type other than JPG, PNG or PDF throws ArgumentOutOfRangeException, which
        /// surfaces from Prepare.
        /// </summary>
        private void SetSource(FileType fileType, string filePath)
        {
            switch (fileType)
            {
                case FileType.Jpg:
                case FileType.Png:
                    // Inside this class ImageSource names both the property and the MAUI type. C#
                    // resolves the static FromFile call to the type.
                    ImageSource = ImageSource.FromFile(filePath);
                    IsPdf = false;
                    break;
                
                case FileType.Pdf:
                    // The whole PDF is read into memory up front, so a missing or unreadable file
                    // throws here, during Prepare.
                    PdfStream = new MemoryStream(File.ReadAllBytes(filePath));
                    IsPdf = true;
                    break;
                
                default:
                    throw new ArgumentOutOfRangeException(nameof(fileType), fileType, null);
            }
        }

        #endregion
    }
}
