/*
 * Lists the user's receipts and drives adding, renaming, deleting and opening them. Prepare
 * creates the commands. Each time the view appears, the list is reloaded from the receipt service
 * unless the shared LastChangedConstants timestamp shows nothing changed since the last load; that
 * same shared state carries a one-time success message for a receipt just added elsewhere. Adding
 * goes through a source choice and a native picker, then navigates to a preview page with the
 * picked file. Opening a receipt navigates to ReceiptViewModel with that receipt, and deleting
 * updates the local collection and the empty-state flag.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BraroNix.Extensions;
using BraroNix.Forms.Command;
using FENVOVEL.Constants;
using FENVOVEL.Models;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;

namespace FENVOVEL.ViewModels
{
    public class ReceiptsViewModel : BaseViewModel
    {
        #region -- Private helpers --

        private ICommand addReceiptCommand;
        private ICommand renameReceiptCommand;
        private ICommand deleteReceiptCommand;
        private ICommand navigateToReceiptCommand;
        private ICommand navigateToReceiptInformationCommand;
        private ObservableCollection<Receipt> receipts;
        private bool noReceipts;
        /// <summary>
        /// UTC time of the last list load. It is null until the first load, which forces that first
        /// load to happen.
        /// </summary>
        private DateTime? _lastUpdatedReceipts = null;
        private readonly IReceiptService _receiptService;
        /// <summary>
        /// Native platform service used for the camera-support check and the three pickers.
        /// </summary>
        private readonly INativeService _nativeService;

        #endregion

        #region -- Constructor --

        public ReceiptsViewModel(IReceiptService receiptService, INativeService nativeService)
        {
            _receiptService = receiptService;
            _nativeService = nativeService;
        }

        #endregion

        #region -- Public properties --

        public ICommand AddReceiptCommand
        {
            get => addReceiptCommand;
            private set
            {
                if (Equals(addReceiptCommand, value))
                    return;

                addReceiptCommand = value;
                OnPropertyChanged();
            }
        }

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

        public ICommand NavigateToReceiptCommand
        {
            get => navigateToReceiptCommand;
            private set
            {
                if (Equals(navigateToReceiptCommand, value))
                    return;

                navigateToReceiptCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand NavigateToReceiptInformationCommand
        {
            get => navigateToReceiptInformationCommand;
            private set
            {
                if (Equals(navigateToReceiptInformationCommand, value))
                    return;

                navigateToReceiptInformationCommand = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<Receipt> Receipts
        {
            get => receipts;
            private set
            {
                if (Equals(Receipts, value))
                    return;

                receipts = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Drives the empty-state view. It is recomputed after every load and after every delete
        /// attempt.
        /// </summary>
        public bool NoReceipts
        {
            get => noReceipts;
            private set
            {
                if (noReceipts == value)
                    return;

                noReceipts = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region -- Overrides --

        public override void Prepare()
        {
            base.Prepare();

            Title = Translate("Receipts_Title");
            // Format string that TrackViewCreatedEvent fills with the title and the receipt count.
            AnalyticsPageName = "AB01 {0} {1} bonnen";

            AddReceiptCommand = new AsyncCommand(AddReceiptAsync);
            // Rename, delete and open each take the Receipt passed as the command parameter.
            RenameReceiptCommand = new AsyncCommand<Receipt>(RenameReceiptAsync);
            DeleteReceiptCommand = new AsyncCommand<Receipt>(DeleteReceiptAsync);
            NavigateToReceiptCommand = new AsyncCommand<Receipt>(NavigateToReceiptAsync);
            NavigateToReceiptInformationCommand = new AsyncCommand(NavigateToReceiptInformationAsync);
        }

        public override void OnViewAppearing()
        {
            base.OnViewAppearing();

            // OnViewAppearing returns without awaiting the load; the returned task is handed to
            // RunInBackground.
            LoadContentAsync().RunInBackground();
        }
        
        protected override async void TrackViewCreatedEvent()
        {
            // Get the total number of receipts for the tracking
            var receipt = await _receiptService.GetReceiptsAsync();
            // Makes its own service call for the count instead of reading Receipts, so it does not
            // depend on whether LoadContentAsync has finished. Example: a title of "Receipts" and
            // 3 receipts gives "AB01 Receipts 3 bonnen".
            var count = receipt.Count();
            var analyticsPageName = string.Format(AnalyticsPageName, Title, count);
            AnalyticsService.TrackPage(analyticsPageName);
        }

        #endregion

        #region -- Private helpers --

        private async Task LoadContentAsync()
        {
            // Skips the reload only when a load has happened before, the shared change time is
            // set, and that change time is not newer than the load. Example: after a load at
            // 10:00, a ReceiptsLastChanged of 09:58 skips; 10:05 reloads. A null
            // ReceiptsLastChanged always reloads.
            if (_lastUpdatedReceipts != null && LastChangedConstants.ReceiptsLastChanged != null && LastChangedConstants.ReceiptsLastChanged <= _lastUpdatedReceipts) return;
            IsBusy = true;
            var receipts = await _receiptService.GetReceiptsAsync();
            // Each load replaces the whole collection, so bindings get one property change rather
            // than many item changes.
            Receipts = new ObservableCollection<Receipt>(receipts);
            NoReceipts = !Receipts.Any();
            // Stamped in UTC, so ReceiptsLastChanged must also hold UTC for the comparison above
            // to be meaningful.
            _lastUpdatedReceipts = DateTime.UtcNow;
            IsBusy = false;

            // Check if user just added a receipt
            if (!LastChangedConstants.AddedReceipt) return;
            ShowMessageBar(WarningLevel.Success, LastChangedConstants.AddedReceiptName + " " + Translate("Receipt_Dialog_Is_Added"));
            LastChangedConstants.AddedReceipt = false;
            LastChangedConstants.AddedReceiptName = string.Empty;
        }

        private async Task AddReceiptAsync()
        {
            var actionSheetChoiceGallery = Translate("Receipts_Sheet_Choice_Gallery");
            var actionSheetChoiceCamera = Translate("Receipts_Sheet_Choice_Camera");
            var actionSheetChoicePdf = Translate("Receipts_Sheet_Choice_File");
            // Gallery is the default. Without camera support no sheet is shown and the gallery
            // picker opens directly, so the PDF choice is offered only on devices with camera
            // support.
            var action = actionSheetChoiceGallery;

            if (_nativeService.DeviceHasCameraSupport)
            {
                action = await DialogService.ActionSheetAsync(
                    Translate("Generic_Choose_Title"),
                    Translate("Generic_Cancel"),
                    null,
                    actionSheetChoiceGallery,
                    actionSheetChoiceCamera,
                    actionSheetChoicePdf);
            }
            
            // Any exception from the pickers or from navigation is caught below and only written
            // to the console.
            try
            {
                MediaResult mediaResult;
                // If user chooses to take a photo
                if (action == actionSheetChoiceCamera)
                    mediaResult = await _nativeService.CapturePhotoAsync();

                // If user chooses to pick a photo
                else if (action == actionSheetChoiceGallery)
                    mediaResult = await _nativeService.PickPhotoAsync();

                // If user chooses to pick a file (PDF)
                else if (action == actionSheetChoicePdf)
                    mediaResult = await _nativeService.PickPdfAsync();

                // If no action is performed or canceled
                else return;

                // A result not marked as a success ends the flow without any message.
                if (!mediaResult.IsSuccess)
                    return;

                // The preview page receives the picked file's path and type and carries on from
                // there.
                var receiptPreviewViewModelParameters = new ReceiptPreviewViewModelParameters
                {
                    ImagePath = mediaResult.FilePath, FileType = mediaResult.FileType
                };

                await NavigationService.NavigateAsync<ReceiptPreviewViewModel, ReceiptPreviewViewModelParameters>(
                    receiptPreviewViewModelParameters);
            }
            catch (Exception exception)
            {
                Console.WriteLine(@"Failed getting image from picker: " + exception.Message);
            }
        }
        
        private async Task RenameReceiptAsync(Receipt receipt)
        {
            await _receiptService.RenameReceiptAsync(receipt);
        }

        private async Task DeleteReceiptAsync(Receipt receipt)
        {
            // The item is removed and a success message shown only when the service reports that
            // the delete succeeded.
            if (await _receiptService.DeleteReceiptAsync(receipt))
            {
                Receipts.Remove(receipt);
                ShowMessageBar(WarningLevel.Success, receipt.Name + " " + Translate("Receipt_Dialog_Is_Deleted"));
            }
            NoReceipts = !Receipts.Any();
        }

        private async Task NavigateToReceiptAsync(Receipt receipt)
        {
            // Ignores a null receipt, so a command call without a parameter does nothing.
            if (receipt == null)
                return;

            // The receipt becomes the parameter of ReceiptViewModel.Prepare.
            await NavigationService.NavigateAsync<ReceiptViewModel, Receipt>(receipt);
        }

        private async Task NavigateToReceiptInformationAsync()
        {
            var genericInformationViewModelParameters = new GenericInformationViewModelParameters
            {
                Title = Translate("Receipt_Information_Title"),
                AnalyticsPageName = "AB08 Bon bewaren",
                ResourceName = "aankoopbon"
            };
            // Opens the generic information page as a modal push, configured by a title, an
            // analytics page name and a resource name.
            await NavigationService.NavigateAsync<GenericInformationViewModel, GenericInformationViewModelParameters>(
                genericInformationViewModelParameters,
                NavigationType.PushModal,
                true);
        }

        private async Task<bool> CheckPermissionsForCamera()
        {
            // Check if we already have camera permission
            var cameraStatus = await Permissions.CheckStatusAsync<Permissions.Camera>();
            
            // It's neither granted nor disabled, so we need to request it
            if (cameraStatus != PermissionStatus.Granted && cameraStatus != PermissionStatus.Disabled)
            {
                cameraStatus = await Permissions.RequestAsync<Permissions.Camera>();
            }

            // It's denied, ask the user to open the settings
            if (cameraStatus == PermissionStatus.Denied)
            {
                var actionSheetResult = Translate("Receipts_Permission_Camera_Denied") + "\n\n" + Translate("Generic_Permission_Open_Settings");
                var titleDisplayAlert = Translate("Receipts_Permission_Camera_Denied_Title");
                if (await DialogService.ConfirmAsync(actionSheetResult, titleDisplayAlert, Translate("Generic_Yes")))
                {
                    AppInfo.ShowSettingsUI();
                }

                return false;
            }
            return true;
        }
        
        private async Task<bool> CheckPermissionsForStorage()
        {
            // Check if we already have storage (read) permission
            PermissionStatus storageReadStatus;
            if (await Permissions.CheckStatusAsync<Permissions.StorageRead>() == PermissionStatus.Granted)
            {
                storageReadStatus = PermissionStatus.Granted;
            }
            else
            {
                storageReadStatus = await Permissions.RequestAsync<Permissions.StorageRead>();
            }

            PermissionStatus storageWriteStatus;
            if (await Permissions.CheckStatusAsync<Permissions.StorageWrite>() == PermissionStatus.Granted)
            {
                storageWriteStatus = PermissionStatus.Granted;
            }
            else
            {
                storageWriteStatus = await Permissions.RequestAsync<Permissions.StorageWrite>();
            }

            // Access is missing when it's denied or disabled
            var hasReadAccessToPhotoGallery = storageReadStatus != PermissionStatus.Denied && storageReadStatus != PermissionStatus.Disabled;
            var hasWriteAccessToPhotoGallery = storageWriteStatus != PermissionStatus.Denied && storageWriteStatus != PermissionStatus.Disabled;

            // Check if we don't have permission
            if (!(hasReadAccessToPhotoGallery && hasWriteAccessToPhotoGallery))
            {
                var actionSheetResult = Translate("Receipts_Permission_Storage_Denied") + "\n\n" + Translate("Generic_Permission_Open_Settings");
                var titleDisplayAlert = Translate("Receipts_Permission_Storage_Denied_Title");
                if (await DialogService.ConfirmAsync(actionSheetResult, titleDisplayAlert, Translate("Generic_Yes")))
                {
                    AppInfo.ShowSettingsUI();
                }
                return false;
            }
            return true;
        }
        #endregion
    }
}
