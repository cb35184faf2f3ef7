// Stand-in for the NuGet package Microsoft.Maui.Controls.Maps (namespace Microsoft.Maui.Controls.Maps):
// Map is a View holding Pins; with ItemsSource and ItemTemplate it creates one Pin per item through
// the template (a DataTemplateSelector picks it per item) with the item as BindingContext, and
// rebuilds them when the source collection changes. MoveToRegion sets VisibleRegion. No map tiles
// are drawn here; a host can read Pins and VisibleRegion and click a pin's info window with
// Pin.SendInfoWindowClick(). Locations are MAUI's own Microsoft.Maui.Devices.Sensors.Location.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Maps;

namespace Microsoft.Maui.Controls.Maps;

public class Map : View
{
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
        nameof(ItemsSource), typeof(IEnumerable), typeof(Map), null,
        propertyChanged: (b, o, n) => ((Map)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

    public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
        nameof(ItemTemplate), typeof(DataTemplate), typeof(Map), null,
        propertyChanged: (b, _, _) => ((Map)b).CreatePinsFromItems());

    public static readonly BindableProperty MapTypeProperty = BindableProperty.Create(
        nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);

    private MapSpan _visibleRegion;

    public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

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

    public MapType MapType
    {
        get => (MapType)GetValue(MapTypeProperty);
        set => SetValue(MapTypeProperty, value);
    }

    /// <summary>The region shown; set by MoveToRegion, null before the first move.</summary>
    public MapSpan VisibleRegion
    {
        get => _visibleRegion;
        private set
        {
            _visibleRegion = value;
            OnPropertyChanged();
        }
    }

    public void MoveToRegion(MapSpan mapSpan)
    {
        VisibleRegion = mapSpan ?? throw new ArgumentNullException(nameof(mapSpan));
    }

    private void OnItemsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
    {
        if (oldSource is INotifyCollectionChanged oldObservable)
            oldObservable.CollectionChanged -= OnCollectionChanged;
        if (newSource is INotifyCollectionChanged newObservable)
            newObservable.CollectionChanged += OnCollectionChanged;
        CreatePinsFromItems();
    }

    private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        RunOnDispatcher(CreatePinsFromItems);
    }

    /// <summary>Runs the action on the UI dispatcher, at once when already on it.</summary>
    private static void RunOnDispatcher(Action action) => Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(action);

    private void CreatePinsFromItems()
    {
        if (ItemsSource == null || ItemTemplate == null)
            return;
        Pins.Clear();
        foreach (var item in ItemsSource)
        {
            var template = ItemTemplate is DataTemplateSelector selector
                ? selector.SelectTemplate(item, this)
                : ItemTemplate;
            if (template?.CreateContent() is Pin pin)
            {
                pin.BindingContext = item;
                Pins.Add(pin);
            }
        }
    }
}

public class Pin : Element
{
    public static readonly BindableProperty LabelProperty = BindableProperty.Create(
        nameof(Label), typeof(string), typeof(Pin), default(string));

    public static readonly BindableProperty LocationProperty = BindableProperty.Create(
        nameof(Location), typeof(Location), typeof(Pin), default(Location));

    public string Label
    {
        get => (string)GetValue(LabelProperty);
        set => SetValue(LabelProperty, value);
    }

    public Location Location
    {
        get => (Location)GetValue(LocationProperty);
        set => SetValue(LocationProperty, value);
    }

    public event EventHandler<PinClickedEventArgs> InfoWindowClicked;

    /// <summary>Clicks this pin's info window (what a user's tap does): raises InfoWindowClicked.</summary>
    public void SendInfoWindowClick()
    {
        InfoWindowClicked?.Invoke(this, new PinClickedEventArgs());
    }
}

public class PinClickedEventArgs : EventArgs
{
}
