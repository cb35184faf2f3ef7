// Stand-in for the NuGet package CommunityToolkit.Maui: Popup, a view shown modally over a page
// (see PopupExtensions.ShowPopup/ShowPopupAsync) and closed with an optional result.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CommunityToolkit.Maui.Views;

public class Popup : ContentView
{
    public static readonly BindableProperty SizeProperty =
        BindableProperty.Create(nameof(Size), typeof(Size), typeof(Popup), Size.Zero);

    public static readonly BindableProperty ColorProperty =
        BindableProperty.Create(nameof(Color), typeof(Color), typeof(Popup), Colors.White);

    public static readonly BindableProperty CanBeDismissedByTappingOutsideOfPopupProperty =
        BindableProperty.Create(nameof(CanBeDismissedByTappingOutsideOfPopup), typeof(bool), typeof(Popup), true);

    /// <summary>Requested size of the popup; Size.Zero means "as large as its content".</summary>
    public Size Size
    {
        get => (Size)GetValue(SizeProperty);
        set => SetValue(SizeProperty, value);
    }

    /// <summary>Background colour of the popup's frame.</summary>
    public Color Color
    {
        get => (Color)GetValue(ColorProperty);
        set => SetValue(ColorProperty, value);
    }

    /// <summary>When true, a tap beside the popup (or the back button) closes it with a null result.</summary>
    public bool CanBeDismissedByTappingOutsideOfPopup
    {
        get => (bool)GetValue(CanBeDismissedByTappingOutsideOfPopupProperty);
        set => SetValue(CanBeDismissedByTappingOutsideOfPopupProperty, value);
    }

    /// <summary>Raised once the popup is on screen.</summary>
    public event EventHandler Opened;

    /// <summary>The page that shows this popup while it is open; null when it is not shown.</summary>
    public PopupPage Host { get; internal set; }

    /// <summary>Closes the popup; the task of ShowPopupAsync completes with <paramref name="result"/>.</summary>
    public void Close(object result = null) => _ = CloseAsync(result);

    /// <summary>Closes the popup and completes once it is off screen. Does nothing when it is not shown.</summary>
    public Task CloseAsync(object result = null)
    {
        var host = Host;
        if (host == null)
            return Task.CompletedTask;
        Host = null;
        return host.CloseAsync(result);
    }

    internal void RaiseOpened() => Opened?.Invoke(this, EventArgs.Empty);
}
