/*
 * Turns the view model's popup into awaitable dialogs. Each method builds a Popup whose button
 * commands dismiss it and complete a TaskCompletionSource, shows it with ShowPopup, and returns
 * that source's task. The task finishes only when a button is pressed. Missing button texts fall
 * back to the translated Generic_Ok and Generic_Close.
 */
#nullable enable
using FENVOVEL.Models;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.ViewModels.Base;

public static class BaseViewModelExtensions
{
    public static Task AlertAsync(this BaseViewModel vm, string message, string? title = null, string? okText = null)
    {
        var tcs = new TaskCompletionSource<bool>();
        var popup = new Popup(title, message, okText ?? vm.TranslationService.Translate("Generic_Ok"), new Command(() =>
        {
            vm.DismissPopup();
            // TrySetResult ignores any press after the first. An alert always completes with
            // false, which the non-generic Task hides.
            tcs.TrySetResult(false);
        }));
        vm.ShowPopup(popup);

        return tcs.Task;
    }

    public static Task<bool> ConfirmAsync(this BaseViewModel vm, string message, string? title = null,
        string? okText = null, string? cancelText = null)
    {
        var tcs = new TaskCompletionSource<bool>();
        var popup = new Popup(title, message, okText ?? vm.TranslationService.Translate("Generic_Ok"), cancelText ?? vm.TranslationService.Translate("Generic_Close"), 
            new Command(() =>
            {
                vm.DismissPopup();
                // Confirm resolves to true for the OK command and false for the cancel command.
                tcs.TrySetResult(true);
            }), new Command(() =>
            {
                vm.DismissPopup();
                tcs.TrySetResult(false);
            }), PrimaryButton.LeftButton, "", false);
        vm.ShowPopup(popup);

        return tcs.Task;
    }

    public static Task<(bool isOk, string text)> PromptAsync(this BaseViewModel vm, string message, string? title = null, string? promptText = null, string? okText = null, string? cancelText = null)
    {
        var tcs = new TaskCompletionSource<(bool, string)>();
        var popup = new Popup(title, message, okText ?? vm.TranslationService.Translate("Generic_Ok"), cancelText ?? vm.TranslationService.Translate("Generic_Close"),
            new Command(() =>
            {
                // The typed text is read from the shown popup before it is dismissed. With no
                // popup it is empty.
                var text = vm.Popup?.PromptText ?? string.Empty;
                vm.DismissPopup();
                tcs.TrySetResult((true, text));
            }), new Command(() =>
            {
                vm.DismissPopup();
                tcs.TrySetResult((false, string.Empty));
            }), PrimaryButton.LeftButton, promptText ?? string.Empty, true);
        vm.ShowPopup(popup);

        return tcs.Task;
    }
}
