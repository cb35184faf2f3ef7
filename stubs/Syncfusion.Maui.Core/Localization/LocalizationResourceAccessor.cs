// Stand-in for the NuGet package Syncfusion.Maui.Core (namespace Syncfusion.Maui.Core.Localization):
// LocalizationResourceAccessor keeps the ResourceManager the app gives it for the controls' texts.
using System.Resources;

namespace Syncfusion.Maui.Core.Localization;

public static class LocalizationResourceAccessor
{
    /// <summary>The app's resource manager holding the controls' localized texts; kept as given.</summary>
    public static ResourceManager ResourceManager { get; set; }
}
