/*
 * Markup extensions that pick between a Landscape and a Portrait value by the main display's
 * orientation. When the target is a bindable property, each call also subscribes to display
 * changes and sets the property again on every change. The boolean and double variants let tablets
 * override both values, and the other subclasses only fix the type parameter.
 */
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;

namespace FENVOVEL.Utils.Markup;

public abstract class OrientationExtension<T> : IMarkupExtension
{
    public T Landscape { get; set; }

    public T Portrait { get; set; }

    public object ProvideValue(IServiceProvider serviceProvider)
    {
        // Only a bindable property can be updated later. Other targets receive the value once.
        if (serviceProvider.GetService<IProvideValueTarget>() is
                { TargetObject: BindableObject targetObject, TargetProperty: BindableProperty targetProperty })
        {
            try
            {
                // Each call adds a handler to a static event; the target is held weakly and the
                // handler removes itself once the target is gone.
                var weakTarget = new WeakReference<BindableObject>(targetObject);
                EventHandler<DisplayInfoChangedEventArgs> handler = null;
                handler = (s, e) =>
                {
                    if (!weakTarget.TryGetTarget(out var target))
                    {
                        DeviceDisplay.MainDisplayInfoChanged -= handler;
                        return;
                    }
                    // The value is recomputed on each change, so rotating swaps between the two
                    // values.
                    var val = GetValue();
                    target.SetValue(targetProperty, val);
                };
                DeviceDisplay.MainDisplayInfoChanged += handler;
            }
            catch
            {
                // ignored
            }
        }

        var valueToReturn = GetValue();
        return valueToReturn;
    }

    /// <summary>
    /// Only Landscape selects the Landscape value. Portrait and Unknown both select Portrait.
    /// </summary>
    protected virtual T GetValue() => DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape ? Landscape : Portrait;
}

/// <summary>
/// Empty subclasses fix T to a concrete type, and all behavior comes from the base class.
/// </summary>
public class ThicknessOrientationExtension : OrientationExtension<Thickness>
{

}

public class BooleanOrientationExtension : OrientationExtension<bool>
{
    public bool? LandscapeTablet { get; set; }

    public bool? PortraitTablet { get; set; }

    protected override bool GetValue()
    {

        if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
        {
            // A set tablet value overwrites the property itself, so later calls see the tablet
            // values. A null tablet value keeps the general one. Example: Landscape false with
            // LandscapeTablet true gives true in landscape on a tablet.
            Landscape = LandscapeTablet ?? Landscape;
            Portrait = PortraitTablet ?? Portrait;
        }
        return base.GetValue();
    }
}

public class DoubleOrientationExtension : OrientationExtension<double>
{
    public double? LandscapeTablet { get; set; }

    public double? PortraitTablet { get; set; }

    protected override double GetValue()
    {
        if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
        {
            // Same tablet override as the boolean variant. Example: Portrait 12 with
            // PortraitTablet 20 gives 20 in portrait on a tablet.
            Landscape = LandscapeTablet ?? Landscape;
            Portrait = PortraitTablet ?? Portrait;
        }
        return base.GetValue();
    }
}

public class StringOrientationExtension : OrientationExtension<string>
{

}

public class LayoutOptionsOrientationExtension : OrientationExtension<LayoutOptions>
{

}

public class StackOrientationOrientationExtension : OrientationExtension<StackOrientation>
{

}

public class ColorOrientationExtension : OrientationExtension<Color>
{

}
public class ImageSourceOrientationExtension : OrientationExtension<ImageSource>
{

}

public class StyleOrientationExtension : OrientationExtension<Style>
{

}
