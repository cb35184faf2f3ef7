// Stand-in for the NuGet package CommunityToolkit.Maui: Popup, a view shown over a page in a layer of
// its own, as a platform dialog is (see PopupExtensions.ShowPopup/ShowPopupAsync: it does not enter the
// page's navigation stacks), and closed with an optional result.
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CommunityToolkit.Maui.Views;

public class Popup : ContentView
{
    private static readonly List<Popup> _shown = new();
    private TaskCompletionSource<object> _result;

    public static readonly BindableProperty SizeProperty =
        BindableProperty.Create(nameof(Size), typeof(Size), typeof(Popup), Size.Zero);

    public static readonly BindableProperty ColorProperty =
        BindableProperty.Create(nameof(Color), typeof(Color), typeof(Popup), Colors.White);

    public static readonly BindableProperty CanBeDismissedByTappingOutsideOfPopupProperty =
        BindableProperty.Create(nameof(CanBeDismissedByTappingOutsideOfPopup), typeof(bool), typeof(Popup), true);

    /// <summary>The popups on screen, the top one last.</summary>
    public static IReadOnlyList<Popup> Shown => new ReadOnlyCollection<Popup>(_shown.ToList());

    /// <summary>Requested size of the popup; Size.Zero means "as large as its content".</summary>
    public Size Size
    {
        get => (Size)GetValue(SizeProperty);
        set => SetValue(SizeProperty, value);
    }

    /// <summary>Background colour of the popup.</summary>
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

    /// <summary>Closes the popup; the task of ShowPopupAsync completes with <paramref name="result"/>.</summary>
    public void Close(object result = null) => _ = CloseAsync(result);

    /// <summary>Closes the popup. Does nothing when it is not shown.</summary>
    public Task CloseAsync(object result = null)
    {
        if (_shown.Remove(this))
        {
            _result.TrySetResult(result);
        }
        return Task.CompletedTask;
    }

    /// <summary>A tap beside the popup or the back button: closes it with a null result when it allows that.</summary>
    public void DismissFromOutside()
    {
        if (CanBeDismissedByTappingOutsideOfPopup)
            Close();
    }

    internal Task<object> Show(Page page)
    {
        if (_shown.Contains(this))
            throw new InvalidOperationException("This popup is already shown.");
        // Resources and the inherited binding context come from the page it is shown over.
        Parent = page;
        _result = new TaskCompletionSource<object>();
        _shown.Add(this);
        Opened?.Invoke(this, EventArgs.Empty);
        return _result.Task;
    }
}
