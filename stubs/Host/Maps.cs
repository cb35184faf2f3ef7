// Stand-in for a finger on a map: the pins of the maps the screen shows (maps inside lists too), and
// a tap on a pin's info window (the Maps stand-in's Pin.SendInfoWindowClick), as on the device.
using Microsoft.Maui.Controls.Maps;

namespace FENVOVEL.Host;

public partial class AppHost
{
    /// <summary>The pins of the maps on the screen (top modal first).</summary>
    public IReadOnlyList<Pin> Pins => MainLoop.Invoke(() => VisibleElements().OfType<Microsoft.Maui.Controls.Maps.Map>().SelectMany(x => x.Pins).ToList());

    /// <summary>Taps the info window of the pin with the label on a map on the screen.</summary>
    public void TapPin(string label)
    {
        var pin = Pins.FirstOrDefault(x => x.Label == label) ?? throw new InvalidOperationException($"No map on the screen shows a pin '{label}'");
        MainLoop.Invoke(pin.SendInfoWindowClick);
        Settle();
    }
}
