/*
 * Markup extension that gives a popup size derived from the main display. It sets the target
 * property again whenever the display info changes, such as on rotation.
 */
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace FENVOVEL.Utils.Markup;

public class PopupSizeExtension : IMarkupExtension
{
    public object ProvideValue(IServiceProvider serviceProvider)
    {
        if (serviceProvider.GetService<IProvideValueTarget>() is
            {
                TargetObject: BindableObject targetObject, TargetProperty: BindableProperty targetProperty
            })
        {
            var weakTarget = new WeakReference<BindableObject>(targetObject);
            EventHandler<DisplayInfoChangedEventArgs>? handler = null;
            // The handler holds the target weakly and removes itself once the target is collected.
            // Errors while updating are ignored.
            handler = (s, e) =>
            {
                if (!weakTarget.TryGetTarget(out var target))
                {
                    DeviceDisplay.MainDisplayInfoChanged -= handler;
                    return;
                }
                try
                {
                    var val = GetValue();
                    target.SetValue(targetProperty, val);
                }
                catch
                {
                    // ignored
                }
            };
            DeviceDisplay.MainDisplayInfoChanged += handler;

        }
        return GetValue();
    }

    private static Size GetValue()
    {
        var displayInfo = DeviceDisplay.Current.MainDisplayInfo;
        
        // get the screen size in device-independent units
        var width = displayInfo.Width / displayInfo.Density;
        var height = displayInfo.Height / displayInfo.Density;

        // Make popup maximal 600 units wide
        var popupWidth = 600d;
        // Popup height is 2/3
        var popupHeight = height * 0.66;
        // Width is capped at 600 and at the screen width minus 40. Example: 1080×2340 pixels at
        // density 3 is 360×780 units, so the available width is 320 and the size is 320×514.8. A
        // screen 1024 units wide keeps 600.
        var availableWidth = width - 40;
        if (popupWidth > availableWidth)
        {
            popupWidth = availableWidth;
        }

        return new Size(popupWidth, popupHeight);
    }
}
