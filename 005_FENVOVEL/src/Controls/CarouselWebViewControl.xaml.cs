/*
 * Pushes the app's theme into the hosted web page. Each "ThemeChanged" message makes it run the
 * page's updateTheme script with the current theme name, which comes from the settings service.
 */
using FENVOVEL.Elements;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using CommunityToolkit.Mvvm.Messaging;

namespace FENVOVEL.Controls;
public partial class CarouselWebViewControl : ContentView
{
    public CarouselWebViewControl()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        WeakReferenceMessenger.Default.Register<string, string>(this, "ThemeChanged", (_, sender) =>
        {
            webView?.Eval($"updateTheme('{GetCurrentTheme()}');");
        });
    }

    private string GetCurrentTheme()
    {
        var themeType = App.Services.GetRequiredService<ISettingsService>().GetThemeType();
        // Dark gives "dark". Default follows the system theme, so a dark device also gives "dark".
        // Any other setting gives "light".
        return themeType switch
        {
            ThemeType.Dark => "dark",
            ThemeType.Default => AppInfo.RequestedTheme == AppTheme.Dark ? "dark" : "light",
            _ => "light",
        };
    }
}
