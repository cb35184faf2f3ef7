/*
 * Builds the main tab bar the first time its view appears, registering five tabs through the
 * navigation service as a lazy tab set.
 */
using System.Threading.Tasks;
using BraroNix.Extensions;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.ViewModels
{
    public class MainTabbedViewModel : BaseViewModel
    {
        public override void OnViewAppearing()
        {
            base.OnViewAppearing();

            if (_isInitialized == false)
            {
                // The flag is set before the tabs are requested, so later appearances, even while
                // the first load is still running, never add the tabs a second time.
                _isInitialized = true;

                // The task is not awaited here, so OnViewAppearing returns before any tab exists.
                InitializeTabsAsync().RunInBackground();
            }
        }

        /// <summary>
        /// Left empty, so this container page records no page view of its own.
        /// </summary>
        protected override void TrackViewCreatedEvent()
        {
            // N/A for this page
        }
        
        async Task InitializeTabsAsync()
        {
            // Each navigation is awaited before the next, which fixes the tab order as Home,
            // EmergencyInfo, Receipts, Conversion, More. Each tab gets its icon file and a
            // translated title.
            await NavigationService.NavigateAsync<HomeViewModel>(NavigationType.LazyTabSet, 
                                                      tabIconFile: "icon_landen.png",
                                                      title: Translate("Home_TabTitle"), 
                                                      presentModally: false);
            
            await NavigationService.NavigateAsync<EmergencyInfoViewModel>(NavigationType.LazyTabSet,
                                                               tabIconFile: "icon_hulp.png",
                                                               title: Translate("EmergencyInfo_TabTitle"),
                                                               presentModally: false);

            await NavigationService.NavigateAsync<ReceiptsViewModel>(NavigationType.LazyTabSet,
                                                          tabIconFile: "icon_aankoop.png",
                                                          title: Translate("Receipts_TabTitle"),
                                                          presentModally: false);

            await NavigationService.NavigateAsync<ConversionViewModel>(NavigationType.LazyTabSet,
                                                            tabIconFile: "icon_omrekenen.png",
                                                            title: Translate("Conversion_TabTitle"),
                                                            presentModally: false);

            await NavigationService.NavigateAsync<MoreViewModel>(NavigationType.LazyTabSet,
                                                      tabIconFile: "icon_meer.png",
                                                      title: Translate("More_TabTitle"),
                                                      presentModally: false);
        }

        bool _isInitialized;
    }
}
