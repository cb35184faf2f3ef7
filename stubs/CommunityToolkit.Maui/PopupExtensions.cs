// Stand-in for the NuGet package CommunityToolkit.Maui: Page.ShowPopup / ShowPopupAsync, which show a
// Popup over the page.
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Views;

public static class PopupExtensions
{
    /// <summary>Shows the popup over the page without waiting for it to close.</summary>
    public static void ShowPopup(this Page page, Popup popup) => _ = page.ShowPopupAsync(popup);

    /// <summary>Shows the popup over the page; completes with the result passed to Close once it is closed.</summary>
    public static Task<object> ShowPopupAsync(this Page page, Popup popup)
    {
        ArgumentNullException.ThrowIfNull(page);
        ArgumentNullException.ThrowIfNull(popup);
        return popup.Show(page);
    }
}
