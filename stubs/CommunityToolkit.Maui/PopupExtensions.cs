// Stand-in for the NuGet package CommunityToolkit.Maui: Page.ShowPopup / ShowPopupAsync, which show a
// Popup modally over the page (wrapped in a PopupPage pushed with Navigation.PushModalAsync).
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Views;

public static class PopupExtensions
{
    /// <summary>Shows the popup over the page without waiting for it to close.</summary>
    public static void ShowPopup(this Page page, Popup popup) => _ = page.ShowPopupAsync(popup);

    /// <summary>Shows the popup over the page; completes with the result passed to Close once it is closed.</summary>
    public static async Task<object> ShowPopupAsync(this Page page, Popup popup)
    {
        ArgumentNullException.ThrowIfNull(page);
        ArgumentNullException.ThrowIfNull(popup);
        if (popup.Host != null)
            throw new InvalidOperationException("This popup is already shown.");

        var host = new PopupPage(popup, page.Navigation);
        await host.ShowAsync();
        return await host.Result;
    }
}
