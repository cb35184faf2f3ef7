/*
 * Sets up the main tabbed screen by adding five tabs the first time the view appears: home,
 * emergency info, receipts, conversion and more. Each tab is added as a lazy tab set entry,
 * wrapped in a navigation page, with a translated title and an icon. Later appearances add
 * nothing, because a flag records that setup has already started.
 */
using FENVOVEL.Models.Enums;

using BraroNix.Extensions;
using FENVOVEL.Resources;

namespace FENVOVEL.ViewModels;

public class MainTabbedViewModel : BaseViewModel
{
    private bool _isInitialized = false;

    public override void OnViewAppearing()
    {
        base.OnViewAppearing();

        // Only initialize tabs once when the view first appears
        if (!_isInitialized)
        {
            // Set before the async work starts, so a repeat appearance while the tabs are still
            // loading doesn't add them a second time.
            _isInitialized = true;

            // Use RunInBackground to initialize tabs asynchronously after the view is rendered
            InitializeTabsAsync().RunInBackground();
        }
    }

    protected override void TrackViewCreatedEvent()
    {
        // do not track (ViewModel loaded for every tab)
    }

    private async Task InitializeTabsAsync()
    {
        // Each call is awaited before the next begins, so the tabs are added in exactly this
        // order.
        await NavigationService.NavigateAsync<HomeViewModel>(NavigationType.LazyTabSet, wrapInNavigationPage: true, animated: true, tabTitle: Translate(nameof(Translations.Home_TabTitle)), tabIcon: @"icon_landen.png");
        await NavigationService.NavigateAsync<EmergencyInfoViewModel>(NavigationType.LazyTabSet, wrapInNavigationPage: true, animated: true, tabTitle: Translate(nameof(Translations.EmergencyInfo_TabTitle)), tabIcon: @"icon_hulp.png");
        await NavigationService.NavigateAsync<ReceiptsViewModel>(NavigationType.LazyTabSet, wrapInNavigationPage: true, animated: true, tabTitle: Translate(nameof(Translations.Receipts_TabTitle)), tabIcon: @"icon_aankoop.png");
        await NavigationService.NavigateAsync<ConversionViewModel>(NavigationType.LazyTabSet, wrapInNavigationPage: true, animated: true, tabTitle: Translate(nameof(Translations.Conversion_TabTitle)), tabIcon: @"icon_omrekenen.png");
        await NavigationService.NavigateAsync<MoreViewModel>(NavigationType.LazyTabSet, wrapInNavigationPage: true, animated: true, tabTitle: Translate(nameof(Translations.More_TabTitle)), tabIcon: @"icon_meer.png");
    }
}
