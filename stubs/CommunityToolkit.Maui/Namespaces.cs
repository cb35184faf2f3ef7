// Stand-in for the NuGet package CommunityToolkit.Maui: the app's files import the namespaces
// CommunityToolkit.Maui.Core and CommunityToolkit.Maui.Layouts without using a type from them; these
// empty internal classes only make those namespaces exist so the imports compile.
namespace CommunityToolkit.Maui.Core
{
    internal static class NamespaceMarker { }
}

namespace CommunityToolkit.Maui.Layouts
{
    internal static class NamespaceMarker { }
}
