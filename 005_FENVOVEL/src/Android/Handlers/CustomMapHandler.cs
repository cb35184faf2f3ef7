/*
 * Shows the map's pins on Android as Google Maps markers, each with an icon drawn from an inflated
 * layout that displays the pin's index. The handler extends the MAUI map handler with a mapper
 * that reruns AddPins whenever the Pins property changes. It also calls AddPins once the Google
 * map reports ready, through a callback object that forwards to OnMapReady. _markers holds the
 * markers from the last run, so each run takes them off the map before adding the new set.
 * OnMapReady also applies a dark style in dark theme, hides the map's inner views from
 * accessibility and installs an info window adapter that inflates a custom title-and-snippet
 * layout.
 */
using Android.Content.Res;
using BraroNix.Analytics;
using BraroNix.Extensions;
using BraroNix.SystemInfo;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Widget;
using Microsoft.Maui.Handlers;
using Application = Microsoft.Maui.Controls.Application;
using View = Android.Views.View;
using Microsoft.Maui.Maps.Handlers;
using FENVOVEL.Elements;
using LayoutInflater = Android.Views.LayoutInflater;

namespace FENVOVEL.Android.Handlers;

public class CustomMapHandler : MapHandler
{
    /// <summary>
    /// Starts from the base map mapper, so its existing property mappings still apply and only the
    /// Pins entry is routed to MapPins.
    /// </summary>
    public static IPropertyMapper<CustomMap, CustomMapHandler> Mapper = new PropertyMapper<CustomMap, CustomMapHandler>(MapHandler.Mapper)
    {
        [nameof(CustomMap.Pins)] = MapPins,
    };

    /// <summary>
    /// Markers returned by Map.AddMarker in the last AddPins run, kept so the next run can remove
    /// them from the map.
    /// </summary>
    private readonly List<Marker> _markers = new();

    public CustomMapHandler() : base(Mapper)
    {
    }

    private static void MapPins(IMapHandler handler, Microsoft.Maui.Maps.IMap map)
    {
        // Returns early while the native map or the MAUI context is not yet available; OnMapReady
        // calls AddPins later, so pins set before then are still drawn.
        if(handler.Map == null || handler.MauiContext == null)
            return;

        if (handler is CustomMapHandler customMapHandler && customMapHandler.Map != null)
            customMapHandler.AddPins();
    }

    private void AddPins()
    {
        foreach (var oldMarker in _markers)
            oldMarker.Remove();
        _markers.Clear();

        if (VirtualView is CustomMap customMap && customMap.Pins is not null)
        {
            foreach (var pin in customMap.Pins)
            {
                // Every pin must be a CustomPin, because any other Pin type makes this cast throw.
                var customPin = (CustomPin)pin;

                var markerOptions = new MarkerOptions();
                markerOptions.SetTitle(customPin.Label);
                // The icon shows the pin's Index as text, so a pin with Index 3 gets the inflated
                // pin layout with "3" in its label.
                markerOptions.SetIcon(BitmapDescriptorFactory.FromBitmap(CreatePinBitmap(customPin.Index.ToString())));
                markerOptions.SetPosition(new LatLng(pin.Location.Latitude, pin.Location.Longitude));

                // Markers from the previous mapping are removed above before this set is added.
                var marker = Map.AddMarker(markerOptions);
                _markers.Add(marker);
                // Stores the Google marker id on the MAUI pin, so the pin can be matched to its
                // native marker.
                pin.MarkerId = marker.Id;
            }
        }
    }

    /// <summary>
    /// Renders the CustomPin layout offscreen into a bitmap: it inflates the layout, sets the index
    /// text, measures and lays out the view against the display size, then draws it onto a canvas
    /// backed by a new bitmap of the measured size. Returns null when there is no current activity
    /// to inflate with.
    /// </summary>
    private Bitmap? CreatePinBitmap(string index)
    {
        if (SystemInfo.CurrentActivity?.LayoutInflater is not LayoutInflater inflater)
            return null;

        var inflatedPin = inflater.Inflate(Resource.Layout.CustomPin, null);

        var indexLabelView = inflatedPin.FindViewById<TextView>(Resource.Id.indexLabel);
        indexLabelView.Text = index;

        var dims = GetDisplay();

        inflatedPin.LayoutParameters = new global::Android.Widget.RelativeLayout.LayoutParams(global::Android.Views.ViewGroup.LayoutParams.WrapContent, global::Android.Views.ViewGroup.LayoutParams.WrapContent);
        // GetDisplay returns the tuple as (height, width), so the named fields are used here to
        // pass the width first.
        inflatedPin.Measure(dims.width, dims.height);
        inflatedPin.Layout(0, 0, dims.width, dims.height);
        inflatedPin.BuildLayer();

        // Argb8888 has an alpha channel, and a new bitmap starts fully transparent, so the area
        // outside the drawn pin stays see-through on the map.
        var bitmap = Bitmap.CreateBitmap(inflatedPin.MeasuredWidth, inflatedPin.MeasuredHeight, Bitmap.Config.Argb8888);
        var canvas = new global::Android.Graphics.Canvas(bitmap);

        inflatedPin.Draw(canvas);

        return bitmap;
    }

    /// <summary>
    /// Returns the current window size in pixels as (height, width). API 30 and later read the
    /// WindowMetrics bounds; older versions use the deprecated Display.GetMetrics, whose warning is
    /// suppressed here.
    /// </summary>
    private (int height, int width) GetDisplay()
    {
        if ((int)global::Android.OS.Build.VERSION.SdkInt >= 30)
        {
            var metrics = SystemInfo.CurrentActivity.WindowManager.CurrentWindowMetrics;
            
            return new(metrics.Bounds.Height(), metrics.Bounds.Width());
        }
        else
        {
            var metrics = new global::Android.Util.DisplayMetrics();
            #pragma warning disable CA1422
            SystemInfo.CurrentActivity.WindowManager.DefaultDisplay.GetMetrics(metrics);

            return new (metrics.HeightPixels, metrics.WidthPixels);
        }
    }

    protected override void ConnectHandler(MapView platformView)
    {
        base.ConnectHandler(platformView);

        // Requests the GoogleMap asynchronously; the callback forwards to OnMapReady, where the
        // map is styled and the first AddPins runs.
        platformView.GetMapAsync(new CustomGoogleMapCallbackHandler(this));
    }

    public void OnMapReady(GoogleMap map)
    {
        if (Application.Current.RequestedTheme == Microsoft.Maui.ApplicationModel.AppTheme.Dark)
        {
            map.SetMapStyle(MapStyleOptions.LoadRawResourceStyle(Context, Resource.Raw.map_style_dark));
        }

        // NoHideDescendants keeps screen readers from walking the map's internal views.
        PlatformView.ImportantForAccessibility = global::Android.Views.ImportantForAccessibility.NoHideDescendants;
        
        // Marker info windows are built by the adapter below instead of the default bubble.
        map.SetInfoWindowAdapter(new CustomGoogleMapInfoWindowAdapter());

        AddPins();
    }
}

/// <summary>
/// GetMapAsync needs a Java object implementing IOnMapReadyCallback, so this wrapper passes the
/// ready map on to the handler.
/// </summary>
internal class CustomGoogleMapCallbackHandler(CustomMapHandler handler) : Java.Lang.Object, IOnMapReadyCallback
{
    private readonly CustomMapHandler _handler = handler;

    public void OnMapReady(GoogleMap map)
    {
        _handler.OnMapReady(map);
    }
}

internal class CustomGoogleMapInfoWindowAdapter : Java.Lang.Object, GoogleMap.IInfoWindowAdapter
{
    public View GetInfoContents(Marker marker)
    {
        // Google Maps consults this only when GetInfoWindow returns null; returning null here too
        // leaves the default info window.
        return null;
    }

    public View GetInfoWindow(Marker marker)
    {
        if (SystemInfo.CurrentActivity?.LayoutInflater is not LayoutInflater inflater)
            return null;

        // Inflate a custom layout for the InfoWindow
        var inflatedView = inflater.Inflate(Resource.Layout.CustomInfoWindow, null);

        var titleTextView = inflatedView.FindViewById<TextView>(Resource.Id.pin_title);
        var snippetTextView = inflatedView.FindViewById<TextView>(Resource.Id.pin_snippet);
        
        if (titleTextView != null)
        {
            titleTextView.Text = marker.Title;
        }

        // When the marker has no snippet, the snippet row is hidden rather than left empty.
        // Markers created by AddPins set no snippet, so their windows show the title alone.
        if (snippetTextView != null && !string.IsNullOrEmpty(marker.Snippet))
        {
            snippetTextView.Text = marker.Snippet;
        }
        else
        {
            inflatedView.FindViewById<TextView>(Resource.Id.pin_snippet).Visibility = global::Android.Views.ViewStates.Gone;
        }

        return inflatedView;
    }
}
