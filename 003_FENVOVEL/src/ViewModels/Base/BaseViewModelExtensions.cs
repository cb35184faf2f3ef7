/*
 * Turns the view model's popup into awaitable dialogs. Each method builds a Popup whose button
 * commands dismiss it and complete a TaskCompletionSource, shows it, and returns that task so the
 * caller can await the user's choice. The completion source is captured only by those commands, so
 * the returned task completes only when one of the buttons runs. Button labels fall back to the
 * translated Ok and Close texts when the caller passes none.
 */
using System.Threading.Tasks;
using FENVOVEL.Models.Enums;
using Xamarin.Forms;

namespace FENVOVEL.ViewModels.Base
{
    public static class BaseViewModelExtensions
    {
        public static Task AlertAsync(this BaseViewModel vm, string message, string title = null, string okText = null)
        {
            var tcs = new TaskCompletionSource<bool>();

            // Single-button alert. The false result is never seen, because the method returns the
            // task as a plain Task.
            var popup = new FENVOVEL.Models.Popup(title, message,  okText ?? vm.TranslationService.Translate(Resources.Translations.Generic_Ok), new Command(() =>
            {
                vm.DismissPopup();
                // TrySetResult ignores a second run, so a double tap that reaches this
                // command twice has no further effect.
                tcs.TrySetResult(false);
            }));

            vm.ShowPopup(popup);

            return tcs.Task;
        }

        public static Task<bool> ConfirmAsync(this BaseViewModel vm, string message, string title = null, string okText = null, string cancelText = null)
        {
            var tcs = new TaskCompletionSource<bool>();

            // The left button is primary. Ok completes the task with true and cancel with false,
            // so callers can branch directly on the awaited bool.
            var popup = new FENVOVEL.Models.Popup(title, message, okText ?? vm.TranslationService.Translate(Resources.Translations.Generic_Ok), cancelText ?? vm.TranslationService.Translate(Resources.Translations.Generic_Close), new Command(() =>
            {
                vm.DismissPopup();
                tcs.TrySetResult(true);
            }), new Command(() =>
            {
                vm.DismissPopup();
                tcs.TrySetResult(false);
            }), PrimaryButton.LeftButton, "", false);

            vm.ShowPopup(popup);

            return tcs.Task;
        }

        public static Task<(bool Ok, string Value)> PromptAsync(this BaseViewModel vm, string message, string title = null, string promptText = null, string okText = null, string cancelText = null)
        {
            var tcs = new TaskCompletionSource<(bool, string)>();

            var popup = new FENVOVEL.Models.Popup(
                title,
                message,
                okText ?? vm.TranslationService.Translate(Resources.Translations.Generic_Ok),
                cancelText ?? vm.TranslationService.Translate(Resources.Translations.Generic_Close),
                new Command(() =>
                {
                    // Reads the entered text while the popup is still shown, before DismissPopup
                    // runs. A null Popup or null text yields an empty string rather than null.
                    string text = vm.Popup?.PromptText ?? string.Empty;
                    vm.DismissPopup();
                    tcs.TrySetResult((true, text));
                }),
                new Command(() =>
                {
                    vm.DismissPopup();
                    // Cancel returns an empty string rather than null, so callers can use Value
                    // without a null check whichever button was pressed.
                    tcs.TrySetResult((false, string.Empty));
                }),
                PrimaryButton.LeftButton,
                promptText ?? string.Empty,
                true);

            vm.ShowPopup(popup);

            return tcs.Task;
        }
    }
}
