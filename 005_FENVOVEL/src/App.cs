using System;
using System.Resources;
using BraroNix.Forms;
using CommunityToolkit.Maui;
using FFImageLoading.Maui;
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Constants;
using FENVOVEL.Resources;
using FENVOVEL.Resources.Styles;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils;
using FENVOVEL.ViewModels;
using FENVOVEL.Models.Enums;
using Syncfusion.Licensing;
using Syncfusion.Maui.Core.Localization;

namespace FENVOVEL;

public partial class App : Application
{
    public bool Backgrounded { get; set; }

    /// <summary>
    /// Null until the App constructor runs.
    /// </summary>
    public static IServiceProvider Services { get; private set; } = null!;

    /// <summary>
    /// Each read creates a new theme instance.
    /// </summary>
    public static BaseTheme DarkTheme => new ThemeDark();

    public static BaseTheme LightTheme => new MyTheme();

    public App(IServiceProvider serviceCollection)
    {
        InitializeComponent();

        Services = serviceCollection;

        // Registered before navigation creates any page that could hold Syncfusion controls.
        SyncfusionLicenseProvider.RegisterLicense(AppSettingsConstants.SyncfusionLicenseKey);
        BraroNixForms.Initialize(AppSettingsConstants.BraroNixFormsConfiguration); 

        // Get the settings service for later
        var settingsService = Services.GetRequiredService<ISettingsService>();

        // Decide which theme to set
        ThemeType theme = settingsService.ThemeSelected == ThemeType.Default
            ? Current!.RequestedTheme.ToThemeType()
            : settingsService.ThemeSelected;

        // Set the theme
        settingsService.SetTheme(theme);

        // Make sure ViewModels get messages about Page appearing and disappearing
        Current!.PageAppearing += (_, p) => (p.BindingContext as IViewModel)?.OnViewAppearing();
        Current!.PageDisappearing += (_, p) => (p.BindingContext as IViewModel)?.OnViewDisappearing();

        // Only the Default setting follows the system theme; an explicit user choice is never
        // overridden here.
        Current!.RequestedThemeChanged += (_ ,e) =>
        {
            // If the app is using the Default theme, change the theme
            // when the operating system theme changes
            ISettingsService settingsService = Services.GetRequiredService<ISettingsService>();
            if (settingsService.ThemeSelected == ThemeType.Default)
            {
                settingsService.SetTheme(e.RequestedTheme.ToThemeType());
            }
        };

        // Get the translation service
        var translationService = Services.GetRequiredService<ITranslationService>();

        // Initialize the translation file
        translationService.LoadResourceFile(typeof(Translations));

        // The base name must match the embedded resource in this assembly, or the PDF viewer
        // cannot find its texts.
        LocalizationResourceAccessor.ResourceManager = new ResourceManager("FENVOVEL.Resources.Syncfusion_SfPdfViewer_XForms", Current!.GetType().Assembly!);

        // Check certificates for certificate pinning
        var certificatePinningCheckService = Services.GetRequiredService<ICertificatePinningCheckService>();
        certificatePinningCheckService.StartCertificateCheck();

        INavigationService navigationService = Services.GetRequiredService<INavigationService>();
        // Navigate to the StartupViewModel, which initializes some databases
        // and then navigates to MainViewModel

        navigationService.NavigateAsync<StartupViewModel>(NavigationType.RootView).Wait();
    }

    protected override void OnResume()
    {
        base.OnResume();
        // Resume handling runs only after an OnSleep has set this flag, so an OnResume with no
        // sleep before it does nothing.
        if (Backgrounded)
        {
            var businessService = Services.GetRequiredService<IBusinessService>();
            businessService.HandleAppResumeAsync();
            // Cleared so that a second OnResume without a new sleep skips the resume handling.
            Backgrounded = false;
        }
    }

    protected override void OnSleep()
    {
        // This method is called when the app is put into the background
        base.OnSleep();
        // Set before the business call, so the flag is already set if that call throws.
        Backgrounded = true;
        var businessService = Services.GetRequiredService<IBusinessService>();
        businessService.HandleAppSleep();
    }

}
