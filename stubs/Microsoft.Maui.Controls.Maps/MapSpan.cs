// Stand-in for the NuGet package Microsoft.Maui.Controls.Maps (namespace Microsoft.Maui.Maps): MapSpan,
// a map region given by its centre and its height and width in degrees, and the MapType choice.
using Microsoft.Maui.Devices.Sensors;

namespace Microsoft.Maui.Maps;

public class MapSpan
{
    public MapSpan(Location center, double latitudeDegrees, double longitudeDegrees)
    {
        Center = center;
        LatitudeDegrees = latitudeDegrees;
        LongitudeDegrees = longitudeDegrees;
    }

    public Location Center { get; }

    public double LatitudeDegrees { get; }

    public double LongitudeDegrees { get; }

    public override string ToString() =>
        $"centre {Center?.Latitude:0.#####},{Center?.Longitude:0.#####}, span {LatitudeDegrees:0.#####} x {LongitudeDegrees:0.#####} degrees";
}

public enum MapType
{
    Street,
    Satellite,
    Hybrid,
}
