/*
 * Builds the home screen as one flat list of mixed row objects: news items, each followed by a
 * spacer, then a choose-country entry, an optional world-map button, a favorites header, and
 * either the favorite countries sorted by name or an empty placeholder. Prepare creates the
 * commands, and LoadContentAsync hands those same instances to every row it builds, so Prepare
 * must have run before any load. InitializeAsync loads from cache first and then does a normal
 * retrieval, replacing Items each time. OnViewAppearing compares its last load time with the
 * change times in LastChangedConstants to decide on a cache reload, then handles any pending
 * notification stored in NotificationConstants.
 */
using BraroNix.Extensions;
using BraroNix.Forms.Command;
using FENVOVEL.Constants;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.DataTemplate;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.ViewModels
{
    public class HomeViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing fields for the bindable commands. They stay null until Prepare assigns them.
        /// </summary>
        ICommand newsItemPressedCommand;
        ICommand showWorldMapPressedCommand;
        ICommand chooseCountryPressedCommand;
        ICommand favoriteCountryIconPressedCommand;
        ICommand countryItemPressedCommand;
        ICommand informationServicePressedCommand;
        ICommand navigateToFavoriteInformationCommand;
        /// <summary>
        /// Holds the heterogeneous rows that the view binds to. LoadContentAsync replaces the whole
        /// collection, while FavoriteIconSelectedAsync removes single rows from it in place.
        /// </summary>
        ObservableCollection<object> items;
        private readonly ICountriesService _countriesService;
        private readonly INotificationService _notificationService;
        private readonly IWorldMapService _worldMapService;
        private readonly IHyperlinkService _hyperlinkService;

        /// <summary>
        /// Times at which LoadContentAsync last finished. They stay null until the first load, and
        /// while null OnViewAppearing never triggers a reload.
        /// </summary>
        private DateTime? _lastUpdatedFavorites;
        private DateTime? _lastUpdatedNotifications;

        public HomeViewModel(ICountriesService countriesService,
            INotificationService notificationService,
            IWorldMapService worldMapService,
            IHyperlinkService hyperlinkService)
        {
            _countriesService = countriesService;
            _notificationService = notificationService;
            _worldMapService = worldMapService;
            _hyperlinkService = hyperlinkService;
        }

        /// <summary>
        /// Like the other bindable properties here, the setter raises OnPropertyChanged only when
        /// Equals reports a different value, so assigning the same command again sends no
        /// notification.
        /// </summary>
        public ICommand NewsItemPressedCommand
        {
            get => newsItemPressedCommand;
            private set
            {
                if (Equals(newsItemPressedCommand, value))
                {
                    return;
                }

                newsItemPressedCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand ShowWorldMapPressedCommand
        {
            get => showWorldMapPressedCommand;
            private set
            {
                if (Equals(showWorldMapPressedCommand, value))
                {
                    return;
                }

                showWorldMapPressedCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand ChooseCountryPressedCommand
        {
            get => chooseCountryPressedCommand;
            private set
            {
                if (Equals(chooseCountryPressedCommand, value))
                {
                    return;
                }

                chooseCountryPressedCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand FavoriteCountryIconPressedCommand
        {
            get => favoriteCountryIconPressedCommand;
            private set
            {
                if (Equals(favoriteCountryIconPressedCommand, value))
                {
                    return;
                }

                favoriteCountryIconPressedCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand CountryItemPressedCommand
        {
            get => countryItemPressedCommand;
            private set
            {
                if (Equals(countryItemPressedCommand, value))
                {
                    return;
                }

                countryItemPressedCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand InformationServicePressedCommand
        {
            get => informationServicePressedCommand;
            set
            {
                if (Equals(informationServicePressedCommand, value))
                {
                    return;
                }

                informationServicePressedCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand NavigateToFavoriteInformationCommand
        {
            get => navigateToFavoriteInformationCommand;
            private set
            {
                if (Equals(navigateToFavoriteInformationCommand, value))
                {
                    return;
                }

                navigateToFavoriteInformationCommand = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<object> Items
        {
            get => items;
            private set
            {
                if (Equals(Items, value))
                {
                    return;
                }

                items = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The commands are created here rather than in the constructor. Rows built by
        /// LoadContentAsync capture whatever these properties hold at that moment, so running
        /// Prepare afterwards would leave already-built rows with null commands.
        /// </summary>
        public override void Prepare()
        {
            base.Prepare();

            Title = Translate("Home_Title");
            // Format string with two placeholders. TrackViewCreatedEvent fills them with Title and
            // the number of favorite countries.
            AnalyticsPageName = "WS01 {0} {1} favorieten";

            NewsItemPressedCommand = new AsyncCommand<NewsItem>(NavigateToNewsItemAsync);
            ShowWorldMapPressedCommand = new AsyncCommand(NavigateToWorldMapPageAsync);
            ChooseCountryPressedCommand = new AsyncCommand(NavigateToChooseCountryAsync);
            FavoriteCountryIconPressedCommand = new AsyncCommand<CountrySummary>(FavoriteIconSelectedAsync);
            // Opens the country detail through the countries service, using the summary's Id.
            CountryItemPressedCommand = new AsyncCommand<CountrySummary>(async countrySummary => await _countriesService.NavigateToCountryAsync(countrySummary.Id));
            // Hands the link on as its absolute URI string.
            InformationServicePressedCommand = new AsyncCommand<System.Uri>(async uri => await _hyperlinkService.HandleHyperlinkAsync(uri.AbsoluteUri));
            NavigateToFavoriteInformationCommand = new AsyncCommand(NavigateToFavoriteInformationAsync);
        }
        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            // The cache-only pass fills the list quickly without toggling IsBusy. The second pass
            // then fetches current data and replaces Items a second time.
            await LoadContentAsync(RetrievalMode.CacheOnly);
            await LoadContentAsync(RetrievalMode.Default);

            // The welcome dialog is shown only while first-time setup is incomplete.
            if (!SettingsService.IsFirstTimeSetupCompleted)
            {
                await DialogService.ShowWelcomeAsync();
            }                

            // IsFirstTimeSetupCompleted is read again here, so a change made during the welcome
            // dialog is already seen. The notification popup appears only once setup is complete
            // and the popup has not been shown yet.
            if (!SettingsService.HasNotificationPopupBeenShown && SettingsService.IsFirstTimeSetupCompleted)
            {
                await DialogService.ShowNewNotificationPopupAsync();
            }
        }

        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();
            // Sets a static flag that tells notification handling this page is now ready.
            NotificationConstants.IsReadyToHandleNotifications = true;

            // A reload needs both times on one side of the check to be present, and the change
            // must be strictly later than the last load. For example, favorites loaded at 10:00
            // and a favorite changed at 10:05 causes a cache-only reload, while equal times do
            // not.
            if ((_lastUpdatedFavorites.HasValue && LastChangedConstants.FavoriteLastChanged.HasValue && LastChangedConstants.FavoriteLastChanged.Value > _lastUpdatedFavorites.Value)
            || (_lastUpdatedNotifications.HasValue && LastChangedConstants.NotificationsLastChanged.HasValue && LastChangedConstants.NotificationsLastChanged.Value > _lastUpdatedNotifications.Value))
            {
                await LoadContentAsync(RetrievalMode.CacheOnly);
            }
            // A pending notification counts when either its title or its message is non-empty. It
            // is handled only after first-time setup is complete.
            if (!string.IsNullOrEmpty(NotificationConstants.PendingNotificationTitle) || !string.IsNullOrEmpty(NotificationConstants.PendingNotificationMessage))
            {
                if (SettingsService.IsFirstTimeSetupCompleted)
                {
                    // The task is passed to RunInBackground instead of being awaited, so the
                    // country conversions below do not wait for the notification to be handled.
                    _notificationService.HandleNotificationAsync(NotificationConstants.PendingNotificationTitle, NotificationConstants.PendingNotificationMessage, NotificationConstants.PendingNotificationParameters).RunInBackground();
                }
            }

            // These two country-service calls run every time the view appears, whatever happened
            // above.
            await _countriesService.ConvertToNotificationEnabledCountryAsync();
            await _countriesService.DisableNotificationsWhenNoPermissionGranted();
        }

        protected override async void TrackViewCreatedEvent()
        {
            // Reads countries from cache only. A null result gives a favorite count of 0.
            var favoriteCountries = (await DataService.GetCountriesAsync(RetrievalMode.CacheOnly))?.Result;
            int favoriteCount = favoriteCountries?.Count(x => x.IsFavorite) ?? 0;

            // With Title "Home" and 3 favorites, placeholder {0} becomes "Home" and {1} becomes 3.
            var pageName = string.Format(AnalyticsPageName, Title, favoriteCount);
            AnalyticsService.TrackPage(pageName);
        }

        /// <summary>
        /// A pull-to-refresh does a full normal retrieval. Unlike InitializeAsync, there is no
        /// cache-only pass first.
        /// </summary>
        protected override async Task RefreshAsync()
        {
            await base.RefreshAsync();
            await LoadContentAsync(RetrievalMode.Default);
        }

        /// <summary>
        /// Builds all rows and then swaps in a new collection. IsBusy is toggled only for non-cache
        /// modes, so the quick cache pass shows no busy indicator.
        /// </summary>
        private async Task LoadContentAsync(RetrievalMode retrievalMode)
        {
            if (retrievalMode != RetrievalMode.CacheOnly)
            {
                IsBusy = true;
            }

            // The world map and the country list are treated as non-essential. A cache-only
            // request stays cache-only, and any other mode becomes CacheFirst. For example,
            // Default makes news and last-modified data use Default, while the map and countries
            // use CacheFirst.
            var nonEssentialDataRetrievalMode = retrievalMode == RetrievalMode.CacheOnly
                ? RetrievalMode.CacheOnly
                : RetrievalMode.CacheFirst;

            var newsItems = (await DataService.GetNewsItemsAsync(retrievalMode)).Result;
            var countriesLastModified = (await DataService.GetCountriesOpenDataLastModifiedAsync(retrievalMode)).Result;
            var worldMap = (await DataService.GetWorldMapAsync(nonEssentialDataRetrievalMode)).Result;
            // Keeps only favorites, ordered by Name. A null result becomes an empty list, which
            // leads to the empty placeholder below.
            var favoriteCountries = (await DataService.GetCountriesAsync(nonEssentialDataRetrievalMode)).Result?.Where(x => x.IsFavorite).OrderBy(x => x.Name).ToList() ?? new List<CountrySummary>();
            var items = new List<object>();
            if (newsItems?.Any() == true)
            {
                foreach (var contentBlock in newsItems)
                {
                    items.Add(new NewsItem(contentBlock, NewsItemPressedCommand));
                    items.Add(new ContentSpacer());
                }
            }
            items.Add(new ChooseCountryData(ChooseCountryPressedCommand));
            // The world-map button is added only when a map exists and its ImageFullUrl is
            // non-empty.
            if (!string.IsNullOrEmpty(worldMap?.ImageFullUrl))
            {
                items.Add(new WorldMapButtonData(ShowWorldMapPressedCommand));
            }
            // The header's command opens the help page for favorites. The two extra texts are its
            // accessibility title and subtitle.
            items.Add(new HeaderData(Translate("Home_FavoriteCountries"), true, true, NavigateToFavoriteInformationCommand, helpButtonAccessibilityTitle: Translate("Home_FavoriteCountries_Toolbar_Title"), helpButtonAccessibilitySubtitle: Translate("Home_FavoriteCountries_Toolbar_Subtitle")));
            
            if (favoriteCountries.Any())
            {
                foreach (var countrySummary in favoriteCountries)
                {
                    // Each summary row gets the shared commands so its favorite icon and its body
                    // can be tapped.
                    countrySummary.FavoriteCommand = FavoriteCountryIconPressedCommand;
                    countrySummary.CountryCommand = CountryItemPressedCommand;
                    // Matches on Id. When no last-modified entry exists, RequiresUpdate and
                    // RequiresUpdateText are left as they were.
                    var countryLastModified = countriesLastModified?.FirstOrDefault(x => x.Id == countrySummary.Id);
                    if (countryLastModified != null)
                    {
                        await CheckAndModifyIfCountryDataIsUpToDate(countrySummary, countryLastModified);
                    }
                    items.Add(countrySummary);
                }
            }
            else
            {
                items.Add(new EmptyData(Translate("Home_FavoriteCountries_Empty")));
            }

            Items = new ObservableCollection<object>(items);
            
            // Both times are set to the same UTC moment after a successful build. OnViewAppearing
            // compares against them.
            _lastUpdatedFavorites = DateTime.UtcNow;
            _lastUpdatedNotifications = DateTime.UtcNow;

            if (retrievalMode != RetrievalMode.CacheOnly)
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// RequiresUpdate is true when there is no cached country, when the cached country has no
        /// LastSuccess, or when the open data changed after LastSuccess. For example, data modified
        /// at 12:00 with last success at 11:00 gives true, and a last success at 13:00 gives false.
        /// The text only distinguishes no data from some data.
        /// </summary>
        private async Task CheckAndModifyIfCountryDataIsUpToDate(CountrySummary countrySummary, CountryLastModified countryLastModified)
        {
            var dataResult = await DataService.GetCountryAsync(countryLastModified.Id, RetrievalMode.CacheOnly);
            countrySummary.RequiresUpdate = dataResult == null || !dataResult.LastSuccess.HasValue || countryLastModified.OpenDataLastModifiedDateTimeUtc.HasValue && dataResult.LastSuccess.HasValue && countryLastModified.OpenDataLastModifiedDateTimeUtc.Value > dataResult.LastSuccess.Value;
            countrySummary.RequiresUpdateText = (dataResult == null || !dataResult.LastSuccess.HasValue) ? Translate("Home_FavoriteCountries_No_Data") : Translate("Home_FavoriteCountries_Has_Data");
        }

        private async Task NavigateToChooseCountryAsync()
        {
            await NavigationService.NavigateAsync<ChooseCountryViewModel>();
        }

        private async Task NavigateToNewsItemAsync(NewsItem newsItem)
        {
            var parameters = new ContentBlockDetailViewModelParameters
            {
                ContentBlock = newsItem.ContentBlock,
                ContentBlockSource = ContentBlockSource.NewsItem,
                AnalyticsPageName = $"WSA05 Nieuws {newsItem.Title}"
            };
            await NavigationService.NavigateAsync<ContentBlockDetailViewModel, ContentBlockDetailViewModelParameters>(parameters);
        }
        /// <summary>
        /// Shows a loading indicator while it fetches the map data and asks the world map service
        /// for the latest map. It then checks whether any map is available before hiding the
        /// indicator.
        /// </summary>
        private async Task NavigateToWorldMapPageAsync()
        {
            DialogService.ShowLoading();
            var worldMapResult = (await DataService.GetWorldMapAsync(RetrievalMode.Default));
            bool worldMapIsUpToDate = await _worldMapService.GetLatestWorldMapAsync(worldMapResult.Result);
            bool worldMapIsAvailable = await _worldMapService.IsWorldMapAvailableAsync();
            DialogService.HideLoading();

            // With no map available, it alerts the user and stays on this page.
            if (!worldMapIsAvailable)
            {
                await DialogService.AlertAsync(Translate("Connectivity_Notification_Message_WorldMap_No_Cache"), Translate("Connectivity_Notification_Title_Loading_Failed"));
                return;
            }

            // An available but stale map only produces a warning, and navigation still happens.
            if (!worldMapIsUpToDate)
            {
                await DialogService.AlertAsync(Translate("Connectivity_Notification_Message_WorldMap_Refresh_Failed"), Translate("Connectivity_Notification_Title_Refresh_Failed"));
            }

            await NavigationService.NavigateAsync<WorldMapViewModel>();
        }

        private async Task NavigateToFavoriteInformationAsync()
        {
            var parameters = new GenericInformationViewModelParameters
            {
                Title = Translate("Home_FavoriteCountriesInformation_Title"),
                AnalyticsPageName = "WS06 Help Favoriet",
                ResourceName = "favoriete landen"
            };
            // Opens the favorites help page as a modal push.
            await NavigationService.NavigateAsync<GenericInformationViewModel, GenericInformationViewModelParameters>(parameters, NavigationType.PushModal, true);
        }

        /// <summary>
        /// Toggles the favorite through the countries service. A summary that is no longer a
        /// favorite is removed from the current list in place, without a full reload.
        /// </summary>
        private async Task FavoriteIconSelectedAsync(CountrySummary countrySummary)
        {
            await _countriesService.ToggleFavoriteAsync(countrySummary);
            
            if (!countrySummary.IsFavorite)
            {
                Items.Remove(countrySummary);
            }

            // Once no country rows are left, it reloads from cache so the empty-favorites
            // placeholder appears.
            if (Items.Count(x => x is CountrySummary) <= 0)
            {
                await LoadContentAsync(RetrievalMode.CacheOnly);
            }
        }
    }
}
