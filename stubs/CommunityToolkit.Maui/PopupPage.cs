// Stand-in for the NuGet package CommunityToolkit.Maui: the modal page that carries a Popup while it
// is shown. A host finds the visible popup as the Popup property of the top PopupPage in the modal stack.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CommunityToolkit.Maui.Views;

public class PopupPage : ContentPage
{
    readonly INavigation _navigation;
    readonly TaskCompletionSource<object> _result = new();

    internal PopupPage(Popup popup, INavigation navigation)
    {
        Popup = popup;
        _navigation = navigation;
        BackgroundColor = Colors.Black.WithAlpha(0.4f);

        // The frame holds the popup at its requested size; the page around it is the "outside".
        var frame = new Border
        {
            Content = popup,
            StrokeThickness = 0,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        frame.SetBinding(BackgroundColorProperty, new Binding(nameof(Popup.Color), source: popup));
        frame.SetBinding(WidthRequestProperty, new Binding(nameof(Popup.Size), source: popup, converter: new SizePart(width: true)));
        frame.SetBinding(HeightRequestProperty, new Binding(nameof(Popup.Size), source: popup, converter: new SizePart(width: false)));

        var outside = new Grid { Children = { frame } };
        var tap = new TapGestureRecognizer();
        tap.Tapped += (s, e) => DismissFromOutside();
        outside.GestureRecognizers.Add(tap);
        Content = outside;
    }

    /// <summary>The popup this page shows.</summary>
    public Popup Popup { get; }

    /// <summary>Completes with the result given to Close once the page is popped.</summary>
    public Task<object> Result => _result.Task;

    /// <summary>A tap beside the popup: closes it with a null result when the popup allows that.</summary>
    public void DismissFromOutside()
    {
        if (Popup.CanBeDismissedByTappingOutsideOfPopup)
            Popup.Close(null);
    }

    protected override bool OnBackButtonPressed()
    {
        DismissFromOutside();
        return true;
    }

    Task _shown = Task.CompletedTask;

    internal Task ShowAsync()
    {
        Popup.Host = this;
        return _shown = PushAsync();
    }

    async Task PushAsync()
    {
        await _navigation.PushModalAsync(this, false);
        Popup.RaiseOpened();
    }

    internal async Task CloseAsync(object result)
    {
        // A close that comes while the page is still being pushed waits for the push to finish.
        await _shown;
        if (!_navigation.ModalStack.Contains(this))
        {
            _result.TrySetResult(result);
            return;
        }

        // Popups close independently of each other: pages pushed above this one are lifted off,
        // this page is removed, and they are put back in their order.
        var above = new Stack<Page>();
        while (_navigation.ModalStack.Count > 0 && _navigation.ModalStack[^1] != this)
            above.Push(await _navigation.PopModalAsync(false));
        if (_navigation.ModalStack.Count > 0)
            await _navigation.PopModalAsync(false);
        while (above.Count > 0)
            await _navigation.PushModalAsync(above.Pop(), false);

        _result.TrySetResult(result);
    }

    sealed class SizePart(bool width) : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var size = value is Size s ? s : Size.Zero;
            var part = width ? size.Width : size.Height;
            return part > 0 ? part : -1d; // -1: no request, the content decides
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
