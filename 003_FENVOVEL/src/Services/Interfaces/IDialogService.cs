/*
 * Declares user dialogs: welcome and notification popups, alerts, confirmations, action sheets,
 * text prompts, toasts, and a loading indicator shown and hidden by separate calls.
 */
using System.Threading.Tasks;

namespace FENVOVEL.Services.Interfaces
{
    public interface IDialogService
    {
        Task ShowWelcomeAsync();
        Task ShowNewNotificationPopupAsync();
        Task AlertAsync(string message, string title = null, string okText = null, bool useNative = false);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, bool useNative = false);
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, params string[] buttons);
        /// <summary>
        /// Returns a tuple of whether the user accepted and the entered text; maxLength defaults to
        /// 60 and useNative defaults to true, unlike AlertAsync and ConfirmAsync, where it defaults
        /// to false.
        /// </summary>
        Task<(bool accept, string result)> PromptAsync(string message, string title = null, string placeholder = null,
            string value = null, int maxLength = 60, string okText = null, string cancelText = null, bool useNative = true);
        void Toast(string message);
        void ShowLoading();
        void HideLoading();
    }
}
