/*
 * Shows a preview of a receipt file chosen elsewhere, then saves it and closes. Prepare receives
 * the path and file type, sets the title and loads either an image source or a PDF stream for the
 * view. The first time the view appears, the file is saved through IReceiptService and static
 * change markers are updated on success. The page then closes whether or not saving produced a
 * receipt.
 */
using FENVOVEL.Constants;
using FENVOVEL.Models;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;

namespace FENVOVEL.ViewModels
{
    /// <summary>
    /// Navigation input; ImagePath is read both for the preview and for saving, and FileType must
    /// be Jpg, Png or Pdf or Prepare throws.
    /// </summary>
    public class ReceiptPreviewViewModelParameters
    {
        public string ImagePath { get; set; }

        public FileType FileType { get; set; }
    }

    public class ReceiptPreviewViewModel : BaseViewModel<ReceiptPreviewViewModelParameters>
    {
        private ImageSource imageSource;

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

        private MemoryStream pdfStream;

        /// <summary>
        /// Holds the whole PDF in memory; it is set only for Pdf files, while ImageSource is set
        /// only for Jpg and Png.
        /// </summary>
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

        private bool isPdf;

        /// <summary>
        /// Lets the view choose between the image and PDF presenters; SetSource always sets it
        /// together with the matching source.
        /// </summary>
        public bool IsPdf
        {
            get => isPdf;
            set
            {
                if (isPdf == value)
                    return;

                isPdf = value;
                OnPropertyChanged();
            }
        }

        private ReceiptPreviewViewModelParameters _parameters;
        private readonly IReceiptService _receiptService;
        /// <summary>
        /// Guards the one-time save, since the view can appear more than once.
        /// </summary>
        private bool _initialContentLoaded;

        public ReceiptPreviewViewModel(IReceiptService receiptService)
        {
            _receiptService = receiptService;
        }

        public override void Prepare(ReceiptPreviewViewModelParameters parameters)
        {
            base.Prepare(parameters);

            // Pdf gets the file title; Jpg and Png get the image title.
            Title = parameters.FileType == FileType.Pdf
                ? Translate("Receipts_Add_File_Text")
                : Translate("Receipts_Add_Image_Text");

            // SetSource runs before _parameters is stored, so an unsupported file type throws here
            // and leaves _parameters unset.
            SetSource(parameters.FileType, parameters.ImagePath);

            _parameters = parameters;
        }

        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();

            // The flag is set before the await, so a second appearance while the save is still
            // running does not start another save.
            if (!_initialContentLoaded)
            {
                _initialContentLoaded = true;
                await LoadContentAndShowPrompt();
            }
        }

        private async Task LoadContentAndShowPrompt()
        {
            Receipt receipt = await _receiptService.SaveReceiptAsync(_parameters.ImagePath, _parameters.FileType);
            // A null receipt skips the markers and the analytics call, but the page still closes
            // below.
            if (receipt != null)
            {
                // These static values record the change time, that a receipt was added and its
                // name.
                LastChangedConstants.ReceiptsLastChanged = DateTime.UtcNow;
                LastChangedConstants.AddedReceipt = true;
                LastChangedConstants.AddedReceiptName = receipt.Name;
                AnalyticsService.TrackPage("AB02 Kassabon toevoegen");
            }

            // Reached in both outcomes, so the preview never stays open after the save attempt.
            await NavigationService.CloseAsync(animated: true);
        }

        private void SetSource(FileType fileType, string filePath)
        {
            switch (fileType)
            {
                case FileType.Jpg:
                case FileType.Png:
                    ImageSource = ImageSource.FromFile(filePath);
                    IsPdf = false;
                    break;
                case FileType.Pdf:
                    // The file is read fully into a byte array and wrapped in a MemoryStream, so
                    // the whole PDF stays in memory while previewed.
                    PdfStream = new MemoryStream(File.ReadAllBytes(filePath));
                    IsPdf = true;
                    break;
                default:
                    // Any other file type throws and reports the value it was given.
                    throw new ArgumentOutOfRangeException(nameof(fileType), fileType, null);
            }
        }
    }
}
