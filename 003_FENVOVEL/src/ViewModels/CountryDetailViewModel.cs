/*
 * Drives a country detail page by taking a country from navigation parameters, refetching it
 * through the data service, and turning it into an ordered list of view data objects that the page
 * binds to through ContentViews: douane bar, map card, travel advice header, BZ carousel and
 * douane block. Prepare must run first, because it sets Country, the cache flag and every command
 * that the built view data carries. InitializeAsync then loads with the default mode, while
 * reconnecting, refreshing, tapping the refresh bar and pulling to refresh all reload from the
 * network. Every load passes through LoadContentAsync, whose IsBusy guard drops calls made while a
 * fetch is running. LastSuccess feeds the refresh bar text and the stale-data alert, and the
 * notification and favorite toggles call the countries service and then rebuild or reload the
 * page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BraroNix.Forms.Command;
using BraroNix.Logging;
using FENVOVEL.Constants;
using FENVOVEL.Models;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.DataTemplate;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using Plugin.StoreReview;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using BraroNix.Network;

namespace FENVOVEL.ViewModels
{
    /// <summary>
    /// Gets its navigation arguments as CountryDetailViewModelParameters through Prepare, which has
    /// to run before InitializeAsync or any command fires, since all of them read Country.
    /// </summary>
    public class CountryDetailViewModel : BaseViewModel<CountryDetailViewModelParameters>
    {
        /// <summary>
        /// Services come in through the constructor. The data service fetches the country, the
        /// countries service toggles favorites and notifications, and the hyphenation service
        /// rewrites card titles.
        /// </summary>
        private readonly ICountriesService _countriesService;
        private readonly IDataService _dataService;
        private readonly IHyphenationService _hyphenationService;
        private readonly IHyperlinkService _hyperlinkService;
        private readonly INotificationService _notificationService;
        private readonly ISettingsService _settingsService;

        public CountryDetailViewModel(ICountriesService countriesService,
            IDataService dataService,
            IHyphenationService hyphenationService,
            IHyperlinkService hyperlinkService,
            INotificationService notificationService,
            ISettingsService settingsService)
        {
            _countriesService = countriesService;
            _dataService = dataService;
            _hyphenationService = hyphenationService;
            _hyperlinkService = hyperlinkService;
            _notificationService = notificationService;
            _settingsService = settingsService;
        }

        private bool _isBusy;
        /// <summary>
        /// Overrides the base busy flag so that each change also raises ShowRefreshBar, whose
        /// getter depends on IsBusy and would otherwise show a stale value to the view.
        /// </summary>
        public override bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                if (_isBusy == value)
                {
                    return;
                }

                _isBusy = value;
                OnPropertyChanged(nameof(ShowRefreshBar));
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        private DateTime _lastSuccess;
        /// <summary>
        /// Holds the time of the last successful network load. The setter also raises
        /// RefreshBarText, because that text is computed from this value.
        /// </summary>
        public DateTime LastSuccess
        {
            get
            {
                return _lastSuccess;
            }
            private set
            {
                if (DateTime.Equals(_lastSuccess, value))
                {
                    return;
                }

                _lastSuccess = value;
                OnPropertyChanged(nameof(RefreshBarText));
                OnPropertyChanged(nameof(LastSuccess));
            }
        }

        /// <summary>
        /// Fills the translated refresh bar message with LastSuccess formatted by a translated date
        /// pattern, so both the wording and the date layout come from the translation resources.
        /// </summary>
        public String RefreshBarText => string.Format(Translate("Refresh_Bar_Message"), LastSuccess.ToString(Translate("CountryDetail_RefreshBarDateFormat")));

        private bool _showRefreshBar;
        /// <summary>
        /// The stored flag only says that the data may be outdated. The getter hides the bar while
        /// a load is running or while IsDisconnected is set, so it appears only when a tap could
        /// actually start a network reload.
        /// </summary>
        public bool ShowRefreshBar
        {
            get
            {
                return _showRefreshBar && !IsBusy && !IsDisconnected;
            }
            set
            {
                if (_showRefreshBar == value)
                {
                    return;
                }

                _showRefreshBar = value;
                OnPropertyChanged(nameof(ShowRefreshBar));
            }
        }

        private bool _isRefreshing;
        /// <summary>
        /// Bound to the pull-to-refresh control. PullToRefresh is the only code here that clears
        /// it, after its minimum display time has passed.
        /// </summary>
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing == value)
                {
                    return;
                }

                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        /// <summary>
        /// Reads the notification permission synchronously by waiting on the result of the
        /// asynchronous permission check.
        /// </summary>
        public bool IsNotificationPermissionGranted => IsPermissionGranted().Result;

        private bool _isNotificationCountriesEnabled;
        /// <summary>
        /// Seeded from Country.IsNotificationsEnabled in Prepare. The map card gets the country's
        /// own flag when the views are built, not this property.
        /// </summary>
        public bool IsNotificationCountriesEnabled
        {
            get => _isNotificationCountriesEnabled;
            set
            {
                if (_isNotificationCountriesEnabled == value)
                {
                    return;
                }

                _isNotificationCountriesEnabled = value;
                OnPropertyChanged(nameof(IsNotificationCountriesEnabled));
            }
        }

        private Country _country;
        public Country Country
        {
            get => _country;
            private set
            {
                if (Equals(_country, value))
                {
                    return;
                }

                _country = value;
                OnPropertyChanged(nameof(Country));
            }
        }

        private ObservableCollection<object> _contentViews;
        /// <summary>
        /// Replaced as a whole on each load instead of being changed in place, so the view gets a
        /// single property change per rebuild.
        /// </summary>
        public ObservableCollection<object> ContentViews
        {
            get => _contentViews;
            private set
            {
                if (Equals(ContentViews, value))
                {
                    return;
                }

                _contentViews = value;
                OnPropertyChanged(nameof(ContentViews));
            }
        }

        private ICommand _refreshBarTappedCommand;
        public ICommand RefreshBarTappedCommand
        {
            get => _refreshBarTappedCommand;
            private set
            {
                if (Equals(_refreshBarTappedCommand, value))
                {
                    return;
                }

                _refreshBarTappedCommand = value;
                OnPropertyChanged(nameof(RefreshBarTappedCommand));
            }
        }

        private ICommand _pullToRefreshCommand;
        public ICommand PullToRefreshCommand
        {
            get => _pullToRefreshCommand;
            private set
            {
                if (Equals(_pullToRefreshCommand, value))
                {
                    return;
                }

                _pullToRefreshCommand = value;
                OnPropertyChanged(nameof(PullToRefreshCommand));
            }
        }

        private ICommand _favoriteCountryIconPressedCommand;
        public ICommand FavoriteCountryIconPressedCommand
        {
            get => _favoriteCountryIconPressedCommand;
            private set
            {
                if (Equals(_favoriteCountryIconPressedCommand, value))
                {
                    return;
                }

                _favoriteCountryIconPressedCommand = value;
                OnPropertyChanged(nameof(FavoriteCountryIconPressedCommand));
            }
        }

        private ICommand _showMorePressedCommand;
        public ICommand ShowMorePressedCommand
        {
            get => _showMorePressedCommand;
            private set
            {
                if (Equals(_showMorePressedCommand, value))
                {
                    return;
                }

                _showMorePressedCommand = value;
                OnPropertyChanged(nameof(ShowMorePressedCommand));
            }
        }

        private ICommand _showTravelAdvicePressedCommand;
        public ICommand ShowTravelAdvicePressedCommand
        {
            get => _showTravelAdvicePressedCommand;
            private set
            {
                if (Equals(_showTravelAdvicePressedCommand, value))
                {
                    return;
                }

                _showTravelAdvicePressedCommand = value;
                OnPropertyChanged(nameof(ShowTravelAdvicePressedCommand));
            }
        }

        private ICommand _showDouaneContentBlockPressedCommand;
        public ICommand ShowDouaneContentBlockPressedCommand
        {
            get => _showDouaneContentBlockPressedCommand;
            private set
            {
                if (Equals(_showDouaneContentBlockPressedCommand, value))
                {
                    return;
                }

                _showDouaneContentBlockPressedCommand = value;
                OnPropertyChanged(nameof(ShowDouaneContentBlockPressedCommand));
            }
        }

        private ICommand _showCountryMapPressedCommand;
        public ICommand ShowCountryMapPressedCommand
        {
            get => _showCountryMapPressedCommand;
            private set
            {
                if (Equals(_showCountryMapPressedCommand, value))
                {
                    return;
                }

                _showCountryMapPressedCommand = value;
                OnPropertyChanged(nameof(ShowCountryMapPressedCommand));
            }
        }

        private ICommand _showContentBlockDetailCommand;
        /// <summary>
        /// Stored on every BZ, douane and embassy-list content block, so the command must exist
        /// before LoadContentAsync runs the binding helpers.
        /// </summary>
        public ICommand ShowContentBlockDetailCommand
        {
            get => _showContentBlockDetailCommand;
            set
            {
                if (Equals(_showContentBlockDetailCommand, value))
                {
                    return;
                }

                _showContentBlockDetailCommand = value;
                OnPropertyChanged(nameof(ShowContentBlockDetailCommand));
            }
        }

        private ICommand _showEmbassyPressedDetailCommand;
        /// <summary>
        /// Handed to each embassy in BindCommandToEmbassy so that tapping an embassy opens its
        /// detail page.
        /// </summary>
        public ICommand ShowEmbassyPressedDetailCommand
        {
            get => _showEmbassyPressedDetailCommand;
            set
            {
                if (Equals(_showEmbassyPressedDetailCommand, value))
                {
                    return;
                }

                _showEmbassyPressedDetailCommand = value;
                OnPropertyChanged(nameof(ShowEmbassyPressedDetailCommand));
            }
        }

        /// <summary>
        /// Sets the page state from the parameters and creates every command. The commands must
        /// exist before the first load, because AddMapImageData and the binding helpers copy the
        /// current command instances into the view data.
        /// </summary>
        public override void Prepare(CountryDetailViewModelParameters parameters)
        {
            base.Prepare(parameters);

            Title = parameters.Country.Name;
            AnalyticsPageName = "WSA01";

            Country = parameters.Country;
            LastSuccess = parameters.LastSuccess;
            ShowRefreshBar = parameters.IsLoadedFromCache;
            IsNotificationCountriesEnabled = Country.IsNotificationsEnabled;
            // Kept separately from ShowRefreshBar so that OnViewAppearing can still tell, after
            // later loads have changed the bar, that the page started from cached data.
            _isLoadedFromCache = parameters.IsLoadedFromCache;
            // A tap on the refresh bar forces a network-only load, so a failure here shows the
            // error alert.
            RefreshBarTappedCommand = new AsyncCommand(async () =>
            {
                await LoadContentAsync(RetrievalMode.NetworkOnly);
            });
            FavoriteCountryIconPressedCommand = new AsyncCommand(async () => await ToggleFavoriteAsync());
            ShowMorePressedCommand = new AsyncCommand<ContentBlockListViewModelParameters>(OpenContentBlockListPageAsync);
            ShowTravelAdvicePressedCommand = new AsyncCommand(OpenTravelAdviceAsync);
            // Shares the list-opening method with ShowMorePressedCommand. The parameters'
            // ContentBlockListType decides which title the list page gets.
            ShowDouaneContentBlockPressedCommand = new AsyncCommand<ContentBlockListViewModelParameters>(OpenContentBlockListPageAsync);
            ShowCountryMapPressedCommand = new AsyncCommand(OpenMapImageAsync);
            ShowContentBlockDetailCommand = new AsyncCommand<ContentBlock>(OpenContentBlockDetailPageAsync);
            ShowEmbassyPressedDetailCommand = new AsyncCommand<Embassy>(OpenEmbassyDetailPageCommand);
            PullToRefreshCommand = new AsyncCommand(PullToRefresh);
        }

        /// <summary>
        /// The first load uses the default retrieval mode, which passes through the fetch branch of
        /// LoadContentAsync but shows no error alert when the network fails.
        /// </summary>
        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            await LoadContentAsync(RetrievalMode.Default);
        }

        /// <summary>
        /// After connectivity returns, the country is fetched from the network only. A failed fetch
        /// shows the error alert and leaves the current views in place.
        /// </summary>
        protected override async Task ConnectedAsync()
        {
            await base.ConnectedAsync();

            await LoadContentAsync(RetrievalMode.NetworkOnly);
        }

        protected override async Task RefreshAsync()
        {
            await base.RefreshAsync();

            await LoadContentAsync(RetrievalMode.NetworkOnly);
        }

        private bool _isAppeared;
        private bool _isLoadedFromCache;

        /// <summary>
        /// Only the first appearance does anything. If the page was prepared from cached data, the
        /// stale-data alert is shown once and not again when the user returns to the page.
        /// </summary>
        public async override void OnViewAppearing()
        {
            base.OnViewAppearing();

            if (!_isAppeared)
            {
                _isAppeared = true;

                if (_isLoadedFromCache)
                {
                    ShowLoadingErrorMessage();
                }
            }
        }

        /// <summary>
        /// Fetch branch: for any mode other than CacheOnly and CacheFirst it fetches the country,
        /// updates the refresh bar and LastSuccess, and replaces Country. Cache modes skip the
        /// fetch and only rebuild the views from the Country already in memory. A call made while
        /// IsBusy is set returns without rebuilding anything.
        /// </summary>
        private async Task LoadContentAsync(RetrievalMode retrievalMode)
        {
            if (IsBusy)
            {
                return;
            }

            if (retrievalMode != RetrievalMode.CacheOnly && retrievalMode != RetrievalMode.CacheFirst)
            {
                IsBusy = true;

                var result = await _dataService.GetCountryAsync(Country.Id, retrievalMode);
                // A fetch counts as fresh only when it reached the network and also returned data.
                // Cached data returned after a network failure does not count.
                bool networkSuccess = result.IsNetworkSuccess && result.IsDataAvailable;

                ShowRefreshBar = !networkSuccess;
                // On success LastSuccess becomes the result's time, or the current UTC time when
                // the result has none. On failure the previous value stays, so the bar and alert
                // keep reporting the last good load.
                LastSuccess = !networkSuccess
                    ? LastSuccess
                    : (result.LastSuccess ?? DateTime.UtcNow);

                IsBusy = false;

                // With NetworkOnly, a failure shows the alert and returns before Country or
                // ContentViews change. With Default, a failure falls through and still uses
                // result.Result.
                if (!networkSuccess && retrievalMode != RetrievalMode.Default)
                {
                    ShowLoadingErrorMessage();
                    return;
                }

                Country = result.Result;
            }

            // The order of the Add calls below is the order of the cards on the page: douane bar
            // first, then the map card, then the travel advice cards.
            var contentViews = new List<object>();

            AddDouaneBarData(contentViews);
            AddMapImageData(contentViews);
            AddTravelAdviceData(contentViews);

            ContentViews = new ObservableCollection<object>(contentViews);
        }

        private void AddDouaneBarData(IList<object> contentViews)
        {
            // The douane bar is added only for countries marked as EU exceptions. Other countries
            // start directly with the map card.
            if (Country.DouaneCountryType == DouaneCountryType.EuException)
            {
                contentViews.Add(new DouaneBarData());
            }
        }

        /// <summary>
        /// Empty image or flag URLs fall back to local image names. Otherwise the relative path is
        /// joined to the files base URL. The card receives the country's current notification flag
        /// and ToggleCountryNotificationAsync as the callback for its switch.
        /// </summary>
        private void AddMapImageData(IList<object> contentViews)
        {
            contentViews.Add(
                new MapImageData(
                    Country.Name,
                    Translate("CountryDetail_OpenMap"),
                    string.IsNullOrEmpty(Country.ImageUrl) ? "kaart_unavailable" : UrlBuilder.Combine(AppSettingsConstants.FilesBaseUrl, Country.ImageUrl),
                    Translate("Map_Button_Unavailable"),
                    string.IsNullOrEmpty(Country.FlagUrl) ? "icon_bz_rubriek" : UrlBuilder.Combine(AppSettingsConstants.FilesBaseUrl, Country.FlagUrl),
                    "icon_bz_rubriek",
                    ShowCountryMapPressedCommand,
                    Country.IsNotificationsEnabled,
                    ToggleCountryNotificationAsync
                ));
        }

        /// <summary>
        /// Nothing from this method appears unless the country has travel advice modification text
        /// and at least one BZ content block. The douane block needs more than one douane entry on
        /// top of that, so a country with exactly one douane entry gets no douane block.
        /// </summary>
        private void AddTravelAdviceData(IList<object> contentViews)
        {
            var firstDouaneContent = Country.DouaneContent?.FirstOrDefault();
            bool hasTravelAdviceModifications = !string.IsNullOrEmpty(Country.TravelAdviceModifications);

            if (hasTravelAdviceModifications && Country.BzContent != null && Country.BzContent.Any())
            {
                contentViews.Add(new ContentSpacer());

                // The header card uses separate light and dark background and foreground colors,
                // so it can follow the active theme, and it opens the travel advice page through
                // ShowTravelAdvicePressedCommand.
                var bzContentBlockData = new BzContentBlockData(
                    Translate("CountryDetail_BZ"),
                    Translate("CountryDetail_TravelAdvice"),
                    MyTheme.CountryBlockDataBzLightColor,
                    MyTheme.CountryBlockDataBzDarkColor,
                    "icon_landen",
                    MyTheme.CountryBlockDataBzLightForegroundColor,
                    MyTheme.CountryBlockDataBzDarkForegroundColor,
                    ShowTravelAdvicePressedCommand);

                contentViews.Add(bzContentBlockData);

                if (Country.BzContent != null && Country.BzContent.Any())
                {
                    // Marks every BZ block as CountryBz so that OpenContentBlockDetailPageAsync
                    // later chooses the canonical URL and the BZ source list for it.
                    BindCommandToContentBlockAndSetOrigin(Country.BzContent, ContentBlockSource.CountryBz);
                    var title = $"WSA03 {Country.Name}";

                    var bzContent = new ContentBlockCarouselData(Translate("CountryDetail_BZ_List"), title, Country.BzContent, ShowMorePressedCommand, ContentBlockListType.Buza);

                    // The embassy entry is added to the carousel content before the loop below, so
                    // it is hyphenated and numbered along with the BZ blocks and ends up as the
                    // last card.
                    if (Country.Embassies != null && Country.Embassies.Any())
                    {
                        BindCommandToEmbassy(Country.Embassies);
                        AddEmbassyContentBlock(bzContent);
                    }

                    // Order holds each card's index in the carousel. For example, three BZ blocks
                    // plus the embassy entry get orders 0, 1, 2 and 3.
                    for (int i = 0; i < bzContent.Content.Count; i++)
                    {
                        bzContent.Content[i].Title = _hyphenationService.HyphenateText(bzContent.Content[i].Title);
                        bzContent.Content[i].Order = i;
                    }

                    contentViews.Add(bzContent);
                }

                if (hasTravelAdviceModifications || firstDouaneContent != null)
                {
                    contentViews.Add(new ContentSpacer());
                }

                // The douane content is copied into a new list before the commands are bound and
                // the block is built, so the block holds its own list rather than
                // Country.DouaneContent.
                if (firstDouaneContent != null && Country.DouaneContent != null && Country.DouaneContent.Any() && Country.DouaneContent.Count > 1)
                {
                    var title = $"WSA02 {Country.Name}";

                    var douaneContent = Country.DouaneContent.ToList();
                    BindCommandToContentBlockAndSetOrigin(douaneContent, ContentBlockSource.CountryDouane);

                    var douaneContentBlockData = new DouaneContentBlockData(
                        Translate("CountryDetail_Douane"),
                        Translate("CountryDetail_Douane_Title"),
                        title,
                        douaneContent,
                        MyTheme.CountryBlockDataDouaneLightColor,
                        MyTheme.CountryBlockDataDouaneDarkColor,
                        "icon_8012_reisbagage",
                        MyTheme.CountryBlockDataDouaneLightForegroundColor,
                        MyTheme.CountryBlockDataDouaneDarkForegroundColor,
                        ShowMorePressedCommand,
                        ContentBlockListType.Douane);
                    foreach (var item in douaneContentBlockData.Content)
                    {
                        item.Title = _hyphenationService.HyphenateText(item.Title);
                    }
                    // After this loop, Order holds each douane item's position in the block,
                    // starting at 0.
                    for (int i = 0; i < douaneContentBlockData.Content.Count; i++)
                    {
                        douaneContentBlockData.Content[i].Title = _hyphenationService.HyphenateText(douaneContentBlockData.Content[i].Title);
                        douaneContentBlockData.Content[i].Order = i;
                    }

                    contentViews.Add(douaneContentBlockData);
                }
            }
        }

        /// <summary>
        /// Every embassy is listed, but only embassies with a Position go into the map data. The
        /// map is put first only if at least one of them has both latitude and longitude. For
        /// example, with three embassies, two of them with a position and coordinates, the content
        /// becomes the map followed by all three embassies.
        /// </summary>
        private void AddEmbassyContentBlock(ContentBlockCarouselData bzContent)
        {
            var content = new List<object>(Country.Embassies);

            var embassyMapData = new EmbassyMapData
            {
                Embassies = new List<Embassy>(Country.Embassies.Where(x => x.Position != null))
            };

            if (embassyMapData.Embassies.Any())
            {
                if (embassyMapData.Embassies.Any(e => e.Latitude.HasValue && e.Longitude.HasValue))
                {
                    content.Insert(0, embassyMapData);
                }
            }

            // The list entry keeps the full embassy list in EmbassyContent and uses the Embassy
            // source, which gives it the BZ canonical URL and the BZ source list when it is
            // opened.
            bzContent.Content.Add(new EmbassyContentBlock
            {
                Title = Translate("EmbassyListViewModel_Title"),
                Icon = "icon_6024_onderneming",
                EmbassyContent = Country.Embassies,
                ContentBlockSource = ContentBlockSource.Embassy,
                NavigateToCommand = ShowContentBlockDetailCommand,
                Content = content
            });
        }

        private void BindCommandToEmbassy(IList<Embassy> embassies)
        {
            foreach (var item in embassies)
            {
                item.NavigationCommand = ShowEmbassyPressedDetailCommand;
            }
        }

        /// <summary>
        /// Sets the detail command and the origin on every block in the list. The origin chosen
        /// here is what the detail page method later branches on.
        /// </summary>
        private void BindCommandToContentBlockAndSetOrigin(IList<ContentBlock> bzContent, ContentBlockSource type)
        {
            foreach (var item in bzContent)
            {
                item.NavigateToCommand = ShowContentBlockDetailCommand;
                item.ContentBlockSource = type;
            }
        }

        private Task OpenMapImageAsync()
        {
            return NavigationService.NavigateAsync<TravelAdviceMapViewModel, Country>(Country, NavigationType.Push);
        }

        /// <summary>
        /// Sets the title on the caller's parameter object before navigating. Buza lists get the BZ
        /// list title, and every other list type gets the douane title.
        /// </summary>
        private async Task OpenContentBlockListPageAsync(ContentBlockListViewModelParameters parameters)
        {
            parameters.Title = parameters.ContentBlockListType == ContentBlockListType.Buza ? Translate("CountryDetail_BZ_List_Title") : Translate("CountryDetail_Douane");
            await NavigationService.NavigateAsync<ContentBlockListViewModel, ContentBlockListViewModelParameters>(parameters, NavigationType.Push);
        }

        private async Task OpenContentBlockDetailPageAsync(ContentBlock contentBlock)
        {
            string canonicalUrl = null;

            // Only BZ blocks and the embassy entry get the country's travel advice canonical URL.
            // Douane blocks are opened with a null canonical URL.
            if (contentBlock.ContentBlockSource == ContentBlockSource.CountryBz || contentBlock.ContentBlockSource == ContentBlockSource.Embassy)
            {
                canonicalUrl = Country.TravelAdviceCanonicalUrl;
            }

            // ContentSourceList gives the carousel detail page the sibling blocks to page through:
            // the douane content for douane blocks, and the BZ content for all other sources,
            // including the embassy entry.
            var parameters = new ContentBlockDetailViewModelParameters
            {
                Title = contentBlock.Title,
                ContentBlock = contentBlock,
                SourceObject = Country,
                CanonicalUrl = canonicalUrl,
                ContentSourceList = contentBlock.ContentBlockSource == ContentBlockSource.CountryDouane ? Country.DouaneContent : Country.BzContent,
                CountrySummary = Country
            };

            await NavigationService.NavigateAsync<CarouselContentBlockDetailViewModel, ContentBlockDetailViewModelParameters>(parameters, NavigationType.Push);
        }

        private async Task OpenEmbassyDetailPageCommand(Embassy embassy)
        {
            var parameters = new EmbassyDetailViewModelParameters()
            {
                Embassy = embassy,
                CountrySummary = Country
            };

            await NavigationService.NavigateAsync<EmbassyDetailViewModel, EmbassyDetailViewModelParameters>(parameters, NavigationType.Push);
        }

        /// <summary>
        /// Shows an alert that the country data may be outdated, with the date of LastSuccess
        /// converted to local time, and logs an analytics event tagged with the country name.
        /// </summary>
        private void ShowLoadingErrorMessage()
        {
            var title = Translate("Connectivity_Notification_Title_Refresh_Failed");
            var formattedMessage = Translate("Connectivity_Notification_Message_Country_Refresh_Failed");
            // The translated message is a format string whose placeholder gets the last success
            // date in day-month-year form.
            var message = string.Format(formattedMessage, LastSuccess.ToLocalTime().ToString("dd-MM-yyyy"));

            DialogService.AlertAsync(message, title);

            AnalyticsService.TrackEvent("Verbinding Reisapp", "Landinfo mogelijk verouderd", Country.Name);

        }

        private Task OpenTravelAdviceAsync()
        {
            return NavigationService.NavigateAsync<TravelAdviceViewModel, Country>(Country, NavigationType.Push);
        }

        /// <summary>
        /// Keeps the refresh spinner on screen for at least two seconds. If the load takes half a
        /// second, the method waits another 1.5 seconds. If it takes three seconds, there is no
        /// extra wait. IsRefreshing is cleared in both cases.
        /// </summary>
        private async Task PullToRefresh()
        {
            DateTime nextRun = DateTime.Now.AddSeconds(2);

            await LoadContentAsync(RetrievalMode.NetworkOnly);

            var current = DateTime.Now;
            if (current < nextRun)
            {
                await Task.Delay(nextRun - current);
            }

            IsRefreshing = false;
        }

        /// <summary>
        /// Asks for notification permission if it is missing. When permission is refused, it shows
        /// an alert and reloads from the network, and the subscription is left unchanged.
        /// </summary>
        private async void ToggleCountryNotificationAsync(bool isSubscribed)
        {
            var notificationGranted = await _notificationService.IsNotificationPermissionsGrantedAsync();
            if (!notificationGranted)
            {
                notificationGranted = await _notificationService.RequestPermissionsAsync();

                if (!notificationGranted)
                {
                    await _notificationService.ShowPermissionNotGrantedAlertAsync();
                    await PullToRefresh();
                }
            }

            if (notificationGranted)
            {
                // The loading dialog is hidden after the try block, so it also closes when the
                // toggle throws and the exception is only logged.
                DialogService.ShowLoading();

                try
                {
                    // Sets the new state before calling the service. If the service returns false,
                    // the flag is flipped back and the views are rebuilt from the in-memory
                    // Country, which puts the card's switch back to the stored state without a
                    // network call.
                    Country.IsNotificationsEnabled = isSubscribed;

                    if (!await _countriesService.ToggleNotificationsAsync(Country))
                    {
                        Country.IsNotificationsEnabled = !Country.IsNotificationsEnabled;
                        await LoadContentAsync(RetrievalMode.CacheOnly);
                    }
                }
                catch (Exception e)
                {
                    Logging.Log(LogLevel.Warning, $"Failed toggling notifications to {isSubscribed}, with exception: {e.Message}");
                }

                DialogService.HideLoading();
            }
        }

        /// <summary>
        /// After toggling the favorite, it reuses PullToRefresh, so the country is refetched from
        /// the network and the two-second minimum applies here too.
        /// </summary>
        private async Task ToggleFavoriteAsync()
        {
            await _countriesService.ToggleFavoriteAsync(Country);

            await PullToRefresh();
        }

        /// <summary>
        /// Wraps the notification service's permission check. The synchronous
        /// IsNotificationPermissionGranted property reads it.
        /// </summary>
        private async Task<bool> IsPermissionGranted()
        {
            return await _notificationService.IsNotificationPermissionsGrantedAsync();
        }
    }
}
