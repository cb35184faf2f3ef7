// Stand-in for the NuGet package Microsoft.Maui.Controls.Maps (namespaces Microsoft.Maui.Maps.Handlers
// and Microsoft.Maui.Controls.Hosting): MapHandler, the handler for Map, and AddMauiMaps, which
// registers it. There is no native map on this machine, so its platform view is a plain object.
using Map = Microsoft.Maui.Controls.Maps.Map;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Maps.Handlers;

namespace Microsoft.Maui.Maps.Handlers
{
    public class MapHandler : ViewHandler<Map, object>
    {
        public MapHandler() : base(ViewMapper)
        {
        }

        protected override object CreatePlatformView() => new();
    }
}

namespace Microsoft.Maui.Controls.Hosting
{
    public static class MapsHandlersCollectionExtensions
    {
        public static IMauiHandlersCollection AddMauiMaps(this IMauiHandlersCollection handlersCollection)
        {
            handlersCollection.AddHandler<Map, MapHandler>();
            return handlersCollection;
        }
    }
}
