// Stand-in for the NuGet package Syncfusion.Maui.ListView: SfListView is a plain vertical list. It
// holds ItemsSource, creates one view per item through ItemTemplate (a DataTemplateSelector picks the
// template per item; a ViewCell's View is used as the item view) with the item as BindingContext,
// puts HeaderTemplate's view first, and rebuilds when the source collection changes. There is no
// screen or finger here, so a host taps an item with TapItem(i) (raising ItemTapped) and swipes one
// with SwipeItem(i) (raising SwipeStarted and showing RightSwipeTemplate's view under the item);
// ResetSwipe closes it again (raising SwipeReset). SelectionMode and SwipeStartedEventArgs are MAUI's
// own types. AutoFitMode, caching strategy, selection mode, scroll bar, sticky header, swipe threshold
// and offset are kept as set and change nothing here.
using System.Collections;
using System.Collections.Specialized;
using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.ListView;

public class SfListView : ContentView
{
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
        nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null,
        propertyChanged: (b, o, n) => ((SfListView)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

    public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
        nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null,
        propertyChanged: (b, _, _) => ((SfListView)b).Rebuild());

    public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(
        nameof(HeaderTemplate), typeof(DataTemplate), typeof(SfListView), null,
        propertyChanged: (b, _, _) => ((SfListView)b).Rebuild());

    private readonly VerticalStackLayout _stack = new();
    private readonly List<object> _items = new();
    private readonly List<View> _itemViews = new();
    private object _swipedItem;
    private View _swipeView;

    public SfListView()
    {
        Content = _stack;
    }

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public DataTemplate ItemTemplate
    {
        get => (DataTemplate)GetValue(ItemTemplateProperty);
        set => SetValue(ItemTemplateProperty, value);
    }

    public DataTemplate HeaderTemplate
    {
        get => (DataTemplate)GetValue(HeaderTemplateProperty);
        set => SetValue(HeaderTemplateProperty, value);
    }

    /// <summary>Shown under an item while it is swiped (see SwipeItem).</summary>
    public DataTemplate RightSwipeTemplate { get; set; }

    public SelectionMode SelectionMode { get; set; } = SelectionMode.Single;

    public AutoFitMode AutoFitMode { get; set; }

    public ListViewCachingStrategy ListViewCachingStrategy { get; set; }

    public bool IsScrollBarVisible { get; set; } = true;

    public bool IsStickyHeader { get; set; }

    public bool AllowSwiping { get; set; }

    public double SwipeThreshold { get; set; }

    public double SwipeOffset { get; set; }

    /// <summary>The items of ItemsSource, in order, as last built.</summary>
    public IReadOnlyList<object> Items => _items;

    /// <summary>The view created for each item of Items (same index).</summary>
    public IReadOnlyList<View> ItemViews => _itemViews;

    public event EventHandler<ItemTappedEventArgs> ItemTapped;

    public event EventHandler<SwipeStartedEventArgs> SwipeStarted;

    public event EventHandler<ResetSwipeEventArgs> SwipeReset;

    /// <summary>Taps item <paramref name="index"/> of Items: raises ItemTapped with that item.</summary>
    public void TapItem(int index)
    {
        ItemTapped?.Invoke(this, new ItemTappedEventArgs(_items[index]));
    }

    /// <summary>
    /// Swipes item <paramref name="index"/> of Items open: raises SwipeStarted and shows the
    /// RightSwipeTemplate's view (bound to the item) right under the item's view. Returns false
    /// when swiping is not allowed.
    /// </summary>
    public bool SwipeItem(int index)
    {
        if (!AllowSwiping)
            return false;
        if (_swipedItem != null)
            ResetSwipe(false);
        _swipedItem = _items[index];
        // MAUI's own SwipeStartedEventArgs: the right swipe template opens as the item moves left.
        SwipeStarted?.Invoke(this, new SwipeStartedEventArgs(SwipeDirection.Left));
        ShowSwipeView();
        return true;
    }

    /// <summary>Closes the open swipe, if any, and raises SwipeReset.</summary>
    public void ResetSwipe(bool animate)
    {
        if (_swipedItem == null)
            return;
        _swipedItem = null;
        if (_swipeView != null)
            _stack.Children.Remove(_swipeView);
        _swipeView = null;
        SwipeReset?.Invoke(this, new ResetSwipeEventArgs());
    }

    private void OnItemsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
    {
        if (oldSource is INotifyCollectionChanged oldObservable)
            oldObservable.CollectionChanged -= OnCollectionChanged;
        if (newSource is INotifyCollectionChanged newObservable)
            newObservable.CollectionChanged += OnCollectionChanged;
        Rebuild();
    }

    private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        RunOnDispatcher(Rebuild);
    }

    /// <summary>Runs the action on the UI dispatcher, at once when already on it.</summary>
    private static void RunOnDispatcher(Action action) => Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(action);

    private void Rebuild()
    {
        _stack.Children.Clear();
        _items.Clear();
        _itemViews.Clear();
        _swipeView = null;

        if (HeaderTemplate != null && CreateView(HeaderTemplate, null) is View header)
            _stack.Children.Add(header);

        if (ItemsSource != null)
        {
            foreach (var item in ItemsSource)
            {
                var template = ItemTemplate is DataTemplateSelector selector
                    ? selector.SelectTemplate(item, this)
                    : ItemTemplate;
                var view = (template == null ? null : CreateView(template, item))
                           ?? new Label { Text = item?.ToString() };
                view.BindingContext = item;
                _items.Add(item);
                _itemViews.Add(view);
                _stack.Children.Add(view);
            }
        }

        // A swiped item that is no longer in the list closes its swipe; one still there keeps it open.
        if (_swipedItem != null)
        {
            if (_items.Contains(_swipedItem))
                ShowSwipeView();
            else
                ResetSwipe(false);
        }
    }

    private void ShowSwipeView()
    {
        var index = _items.IndexOf(_swipedItem);
        if (RightSwipeTemplate == null || index < 0)
            return;
        _swipeView = CreateView(RightSwipeTemplate, _swipedItem);
        if (_swipeView == null)
            return;
        _swipeView.BindingContext = _swipedItem;
        _stack.Children.Insert(_stack.Children.IndexOf(_itemViews[index]) + 1, _swipeView);
    }

    private static View CreateView(DataTemplate template, object item)
    {
        if (template is DataTemplateSelector selector)
            template = selector.SelectTemplate(item, null);
        var content = template?.CreateContent();
#pragma warning disable CS0618 // ViewCell is obsolete in MAUI 10, but the app's templates still wrap views in it.
        return content is ViewCell cell ? cell.View : content as View;
#pragma warning restore CS0618
    }
}

public class ItemTappedEventArgs : EventArgs
{
    public ItemTappedEventArgs(object itemData) => ItemData = itemData;

    /// <summary>The tapped item of ItemsSource.</summary>
    public object ItemData { get; }
}

public class ResetSwipeEventArgs : EventArgs
{
}

public enum AutoFitMode
{
    None,
    Height,
    DynamicHeight,
}

public enum ListViewCachingStrategy
{
    CreateNewTemplate,
    RecycleTemplate,
}
