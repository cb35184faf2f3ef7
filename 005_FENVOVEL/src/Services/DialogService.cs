/*
 * Shows dialogs, prompts, toasts and a loading popup over the current page. Alerts, confirmations
 * and non-native prompts go to the BaseViewModel bound to the current page, falling back to the
 * page's platform dialogs otherwise. Missing button texts default to translated strings.
 */
using CommunityToolkit.Maui.Views;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Pages.Popups;
using FENVOVEL.ViewModels;
using FENVOVEL.Utils;
using FENVOVEL.Controls;
using FENVOVEL.ViewModels.Base;

namespace FENVOVEL.Services
{

    public class DialogService : IDialogService
    {
        private readonly ITranslationService _translationService;
        private readonly INativeService _nativeService;

        /// <summary>
        /// The loading popup last requested. Its identity decides whether a show queued by
        /// ShowLoading still runs.
        /// </summary>
        private LoadingViewControl _loadingViewPopup = null;

        public DialogService(ITranslationService translationService, INativeService nativeService)
        {
            _translationService = translationService;
            _nativeService = nativeService;
        }

        /// <summary>
        /// Null when no page is current or its binding context is not a BaseViewModel.
        /// </summary>
        private BaseViewModel GetCurrentViewModel() => Application.Current.GetCurrentPage()?.BindingContext as BaseViewModel;

        public async Task ShowWelcomeAsync()
        {
            var popup = new WelcomePopupPageOne();
            // Shown from the main thread; awaiting ShowPopupAsync completes once the popup is
            // closed.
            await MainThread.InvokeOnMainThreadAsync(async () => await Application.Current.MainPage.ShowPopupAsync(popup));
        }

        public async Task ShowNewNotificationPopupAsync()
        {
            var popup = new NewNotificationPopup();
            await MainThread.InvokeOnMainThreadAsync(async () => await Application.Current.MainPage.ShowPopupAsync(popup));
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, params string[] buttons)
        {
            var currentPage = Application.Current.GetCurrentPage();
            return currentPage.DisplayActionSheet(title, cancel, destructive, buttons);
        }

        public void ShowLoading()
        {
            // Closes any popup left from an earlier call, which also clears the field, so a new
            // control is created each time.
            HideLoading();

            if (_loadingViewPopup == null)
                _loadingViewPopup = new LoadingViewControl();

            // Queued without awaiting, so a HideLoading right after may run before the popup is
            // actually shown; the popup is then not shown at all.
            var popup = _loadingViewPopup;
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // The identity check also drops a queued show once a later ShowLoading has
                // replaced the popup.
                if (_loadingViewPopup == popup)
                    Application.Current.MainPage.ShowPopup(popup);
            });
        }

        public void HideLoading()
        {
            _loadingViewPopup?.Close();
            // Clearing the field is what cancels a show still queued by ShowLoading.
            _loadingViewPopup = null;
        }

        public void Toast(string message)
        {
            _nativeService.ShowToast(message);
        }

        public Task AlertAsync(string message, string title = null, string okText = null, bool useNative = false)
        {
            var currentVm = GetCurrentViewModel();
            okText ??= _translationService.Translate("Generic_Ok");

            // The platform dialog is used when requested or when the current page has no
            // BaseViewModel.
            if (!useNative && currentVm != null)
            {
                return currentVm.AlertAsync(message, title, okText);
            }   
            
            var topPage = Application.Current.GetCurrentPage();
            return topPage.DisplayAlert(title, message, okText);
        }

        public async Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, bool useNative = false)
        {
            var vm = GetCurrentViewModel();
            okText ??= _translationService.Translate("Generic_Yes");
            cancelText ??= _translationService.Translate("Generic_No");

            // Defaults are Yes and No. The platform dialog returns true for the ok button.
            if (!useNative && vm != null)
            {
                return await vm.ConfirmAsync(message, title: title, okText: okText, cancelText: cancelText);
            }

            var page = Application.Current.GetCurrentPage();
            return await page.DisplayAlert(title, message, okText, cancelText);
        }

        public async Task<(bool accept, string result)> PromptAsync(
            string message, 
            string title = null, 
            string placeholder = null, 
            string value = null, 
            int maxLength = 60,
            string okText = null,
            string cancelText = null,
            bool useNative = true)
        {
            var viewModel = GetCurrentViewModel();
            okText ??= _translationService.Translate("Generic_Ok");
            cancelText ??= _translationService.Translate("Generic_Cancel");

            // useNative defaults to true here, unlike in AlertAsync and ConfirmAsync. The platform
            // prompt gives null on cancel, so accept is false both for cancel and for an empty
            // entry.
            if (useNative)
            {
                var page = Application.Current.GetCurrentPage();
                var result = await page.DisplayPromptAsync(title, message, okText, cancelText, placeholder, maxLength, null, value);
                return (!string.IsNullOrEmpty(result), result);
            }
            
            if (viewModel != null)
            {
                // The view model receives value, or the placeholder when value is null; maxLength
                // is not passed on.
                return await viewModel.PromptAsync(message, title, value ?? placeholder, okText, cancelText);
            }
            
            // Reached only with useNative false and no BaseViewModel on the current page.
            throw new ArgumentNullException("ViewModel not found");
        }
    }
}
