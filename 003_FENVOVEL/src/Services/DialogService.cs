/*
 * Shows popups, action sheets, toasts, loading indicators and alert, confirm and prompt dialogs.
 * Alerts, confirmations and non-native prompts go through the BaseViewModel bound to the current
 * page when there is one; otherwise alerts and confirmations use the page's own dialog methods.
 * Loading state is set on that view model only, and missing button texts are filled from
 * translations.
 */
using System;
using System.Threading.Tasks;
using FENVOVEL.Models.Enums;
using FENVOVEL.Pages.Popups;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils;
using FENVOVEL.ViewModels;
using FENVOVEL.ViewModels.Base;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FENVOVEL.Services
{
    /// <inheritdoc />
    public class DialogService : IDialogService
    {
        #region Fields

        private readonly ITranslationService _translationService;
        private readonly INativeService _nativeService;

        #endregion

        #region Constructors

        public DialogService(ITranslationService translationService, INativeService nativeService)
        {
            _translationService = translationService;
            _nativeService = nativeService;
        }

        #endregion

        #region Methods

        #region Private Methods

        /// <summary>
        /// Returns null when there is no current page or its BindingContext is not a BaseViewModel.
        /// Every view-model based method below depends on this lookup.
        /// </summary>
        private BaseViewModel GetCurrentViewModel()
        {
            var currentPage = Application.Current.GetCurrentPage();

            if (currentPage?.BindingContext is BaseViewModel viewModel)
            {
                return viewModel;
            }

            return null;
        }

        #endregion

        #region Public Methods (IDialogService)

        /// <inheritdoc />
        public async Task ShowWelcomeAsync()
        {
            var popup = new WelcomePopupPageOne();
            // The popup is created on the calling thread and shown through the main thread.
            await MainThread.InvokeOnMainThreadAsync(() => popup.Show(false));
        }

        /// <inheritdoc />
        public async Task ShowNewNotificationPopupAsync()
        {
            var popup = new NewNotificationPopup();
            await MainThread.InvokeOnMainThreadAsync(() => popup.Show(false));
        }

        /// <inheritdoc />
        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, params string[] buttons)
        {
            // Goes straight to the current page, bypassing the view model.
            return Application.Current.GetCurrentPage().DisplayActionSheet(title, cancel, destructive, buttons);
        }

        /// <summary>
        /// Shows a loading indicator.
        /// </summary>
        /// <param name="message">The optional message.</param>
        public void ShowLoading(string message = null)
        {
            // Without a bound view model the call does nothing. The message is assigned before
            // IsLoading, so it is already in place when the indicator turns on.
            var viewModel = GetCurrentViewModel();

            if (viewModel != null)
            {
                viewModel.LoadingMessage = message;
                viewModel.IsLoading = true;
            }
        }

        /// <summary>
        /// Hides a loading indicator.
        /// </summary>
        public void HideLoading()
        {
            var viewModel = GetCurrentViewModel();

            if (viewModel != null)
            {
                // The message is reset to an empty string, not null.
                viewModel.IsLoading = false;
                viewModel.LoadingMessage = string.Empty;
            }
        }

        /// <inheritdoc />
        public void Toast(string message)
        {
            _nativeService.ShowToast(message);
        }

        /// <inheritdoc />
        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            var viewModel = GetCurrentViewModel();
            okText ??= _translationService.Translate(nameof(TranslateExtension.Generic_Ok));

            // The view model path takes the message before the title, while DisplayAlert takes the
            // title first.
            return viewModel != null
                ? viewModel.AlertAsync(message, title, okText)
                : Application.Current.GetCurrentPage().DisplayAlert(title, message, okText);
        }

        /// <inheritdoc />
        public async Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            var viewModel = GetCurrentViewModel();
            okText ??= _translationService.Translate(nameof(TranslateExtension.Generic_Yes));
            cancelText ??= _translationService.Translate(nameof(TranslateExtension.Generic_No));

            return viewModel != null
                ? await viewModel.ConfirmAsync(message, title, okText, cancelText)
                : await Application.Current.GetCurrentPage().DisplayAlert(title, message, okText, cancelText);
        }

        /// <inheritdoc />
        public async Task<(bool Success, string Value)> PromptAsync(string message, string title = null, string placeholder = null, string value = null, int maxLength = 60, string okText = null, string cancelText = null,
            bool useNative = true)
        {
            var viewModel = GetCurrentViewModel();
            okText ??= _translationService.Translate(nameof(TranslateExtension.Generic_Ok));
            cancelText ??= _translationService.Translate(nameof(TranslateExtension.Generic_Cancel));

            if (useNative)
            {
                // DisplayPromptAsync returns null on cancel, so Success is false then, and an
                // accepted empty text also reports false. Example: OK with 'abc' returns (true,
                // 'abc').
                var result = await Application.Current.GetCurrentPage().DisplayPromptAsync(title, message, okText, cancelText, placeholder, maxLength, initialValue: value);
                return (!string.IsNullOrEmpty(result), result);
            }

            if (viewModel != null)
            {
                // An absent value falls back to the placeholder, which is passed as the initial
                // text. maxLength is not passed on this path.
                return await viewModel.PromptAsync(message, title, value ?? placeholder, okText, cancelText);
            }

            // With useNative false and no bound view model, the prompt ends in an exception rather
            // than a result.
            throw new ArgumentNullException("ViewModel not found");
        }

        #endregion

        #endregion
    }
}
