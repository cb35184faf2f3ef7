/*
 * Keeps track of which countries are favorites and which have notifications enabled, storing each
 * choice as one row per country in a local database table. After each change it records a UTC
 * timestamp in LastChangedConstants and re-registers notifications. Most write paths show a
 * loading indicator first and hide it when done. Navigation helpers find a country in the cached
 * list, load its details, and open the detail screen or the travel advice screen. A migration
 * guarded by a settings flag copies favorites into the notification table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FENVOVEL.Constants;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Database;
using FENVOVEL.Models.Enums;
using FENVOVEL.Resources;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.ViewModels;
using Xamarin.Essentials;

namespace FENVOVEL.Services
{
    public class CountriesService : ICountriesService
    {
        private readonly IDatabaseService _databaseService;
        private readonly IDataService _dataService;
        private readonly IDialogService _dialogService;
        private readonly INavigationService _navigationService;
        private readonly INotificationService _notificationService;
        private readonly ITranslationService _translationService;
        private readonly ISettingsService _settingsService;

        public CountriesService(IDatabaseService databaseService, IDataService dataService, IDialogService dialogService, INavigationService navigationService, INotificationService notificationService, ITranslationService translationService, ISettingsService settingsService)
        {
            _databaseService = databaseService;
            _dataService = dataService;
            _dialogService = dialogService;
            _navigationService = navigationService;
            _notificationService = notificationService;
            _translationService = translationService;
            _settingsService = settingsService;
        }

        /// <summary>
        /// Turns on notifications for every country in the cached list; when offline it only shows
        /// an alert.
        /// </summary>
        public Task AddAllNotificationsAsync()
        {
            return AddOrRemoveAllNotificationsAsync(true);
        }

        /// <summary>
        /// Empties the notification table; when offline it only shows an alert.
        /// </summary>
        public Task RemoveAllNotificationsAsync()
        {
            return AddOrRemoveAllNotificationsAsync(false);
        }

        /// <summary>
        /// Adds one FavoriteCountry row per summary in a single batch; an empty list writes nothing
        /// but still updates the timestamp and re-registers.
        /// </summary>
        public async Task AddFavoritesAsync(IList<CountrySummary> countrySummaries)
        {
            _dialogService.ShowLoading();

            var favoriteCountries = new List<FavoriteCountry>();
            foreach (CountrySummary countrySummary in countrySummaries)
            {
                favoriteCountries.Add(new FavoriteCountry
                {
                    CountryId = countrySummary.Id
                });
            }
            
            // InsertOrReplace means a row with the same key is replaced instead of making the
            // batch fail.
            await _databaseService.InsertOrReplaceAllAsync(favoriteCountries);

            LastChangedConstants.FavoriteLastChanged = DateTime.UtcNow;

            await _notificationService.RegisterAsync();

            _dialogService.HideLoading();
        }

        public async Task ToggleFavoriteAsync(CountrySummary countrySummary)
        {
            // Returns before ShowLoading, so there is no loading indicator to hide.
            if (countrySummary == null)
            {
                return;
            }

            _dialogService.ShowLoading();

            //Toggle the favorite
            countrySummary.IsFavorite = !countrySummary.IsFavorite;
            
            //Save or delete the country
            if (countrySummary.IsFavorite)
            {
                await _databaseService.InsertOrReplaceAsync(new FavoriteCountry
                {
                    CountryId = countrySummary.Id
                });
            }
            else
            {
                // When a favorite is removed, its notification row is only removed if the user
                // confirms and the device has network; otherwise the notification row stays while
                // the favorite row is deleted.
                FavoriteCountry favoriteCountry;

                //If notifications are enabled, first confirm with user if removal of favorite should also disable notifications
                if (countrySummary.IsNotificationsEnabled)
                {
                    //If user confirms, ensure network and disable notifications
                    if (await _dialogService.ConfirmAsync(string.Format(_translationService.Translate("Confirm_Notifications_Country_Body"), countrySummary.Name), 
                        _translationService.Translate(Translations.Confirm_Notifications_Country_Title), _translationService.Translate(Translations.Confirm_Notifications_Country_Yes),
                        _translationService.Translate(Translations.Confirm_Notifications_Country_No)) &&
                        Connectivity.NetworkAccess != NetworkAccess.None)
                    {
                        // This must be set before the call, because ToggleNotificationsAsync
                        // deletes the notification row only when this flag is false.
                        countrySummary.IsNotificationsEnabled = false;
                        await ToggleNotificationsAsync(countrySummary);

                        LastChangedConstants.NotificationsLastChanged = DateTime.UtcNow;
                    }
                }

                // A missing row is allowed, so unfavoriting a country that has no stored row only
                // changes the flag and the timestamp.
                favoriteCountry = await _databaseService.GetItemAsync<FavoriteCountry>(countrySummary.Id);
                if (favoriteCountry != null)
                {
                    await _databaseService.DeleteAsync(favoriteCountry);
                }
            }

            // Runs on both the add and the remove path.
            LastChangedConstants.FavoriteLastChanged = DateTime.UtcNow;
            
            _dialogService.HideLoading();
        }

        /// <summary>
        /// Does not flip the flag; callers set IsNotificationsEnabled to the new state first. It
        /// returns false only when offline, and returns true for null input or after saving.
        /// </summary>
        public async Task<bool> ToggleNotificationsAsync(CountrySummary countrySummary)
        {
            if (countrySummary == null)
            {
                return true;
            }

            //Check if network is available
            if (!await HasConnectionBeforeToggling())
            {
                return false;
            }

            _dialogService.ShowLoading();

            //Save or delete the country
            if (countrySummary.IsNotificationsEnabled)
            {
                await _databaseService.InsertOrReplaceAsync(new NotificationEnabledCountry
                {
                    CountryId = countrySummary.Id
                });
            }
            else
            {
                // A missing row means notifications were already off, so nothing is deleted.
                NotificationEnabledCountry notificationEnabledCountry = await _databaseService.GetItemAsync<NotificationEnabledCountry>(countrySummary.Id);

                if (notificationEnabledCountry != null)
                {
                    await _databaseService.DeleteAsync(notificationEnabledCountry);
                }
            }

            LastChangedConstants.NotificationsLastChanged = DateTime.UtcNow;
            // Registration follows the table write so that it sees the updated rows.
            await _notificationService.RegisterAsync();

            _dialogService.HideLoading();

            return true;
        }

        /// <summary>
        /// Looks the id up only in the cached country list; if the id is not there, it hides the
        /// loading indicator and returns without navigating or alerting.
        /// </summary>
        public async Task NavigateToCountryAsync(int countryId)
        {
            _dialogService.ShowLoading();

            var countriesSummariesResult = await _dataService.GetCountriesAsync(RetrievalMode.CacheOnly);
            CountrySummary countrySummary = countriesSummariesResult?.Result?.FirstOrDefault(x => x.Id == countryId);

            if (countrySummary == null)
            {
                _dialogService.HideLoading();
                return;
            }

            // RetrievalMode.Default is used here, while the summary lookup above reads from the
            // cache only.
            var countryResult = await _dataService.GetCountryAsync(countrySummary.Id, RetrievalMode.Default);
            // IsLoadedFromCache is true whenever the network fetch did not succeed, including when
            // cached data was served.
            var countryDetailViewModelParameters = new CountryDetailViewModelParameters
            {
                Country = countryResult.Result,
                LastSuccess = countryResult?.LastSuccess ?? default,
                IsLoadedFromCache = countryResult.IsNetworkSuccess == false,
            };

            // A successful network load with no LastSuccess value also updates the favorite
            // timestamp.
            if (countryResult.IsNetworkSuccess && (countryResult == null || countryResult.LastSuccess == null))
            {
                LastChangedConstants.FavoriteLastChanged = DateTime.UtcNow;
            }

            // The loading indicator is hidden before the alert below so that it does not cover the
            // alert.
            _dialogService.HideLoading();

            // With no data from either the network or the cache, the user gets an alert and stays
            // on the current screen.
            if (!countryResult.IsDataAvailable)
            {
                await _dialogService.AlertAsync(_translationService.Translate("Connectivity_Notification_Message_Country_No_Cache"),
                    _translationService.Translate("Connectivity_Notification_Title_Loading_Failed"));
                return;
            }

            await _navigationService.NavigateAsync<CountryDetailViewModel, CountryDetailViewModelParameters>(countryDetailViewModelParameters);
        }

        /// <summary>
        /// Reuses NavigateToCountryAsync and then opens travel advice for the country held by the
        /// resulting detail view model.
        /// </summary>
        public async Task NavigateToCountryTravelAdviceAsync(int countryId)
        {
            await NavigateToCountryAsync(countryId);

            _dialogService.ShowLoading();
            // Keeps the loading indicator up for 200 ms before CurrentViewModel is read.
            await Task.Delay(200);
            _dialogService.HideLoading();
            
            var currentViewModel = _navigationService.CurrentViewModel;

            // Travel advice opens only if the current view model is a CountryDetailViewModel.
            if (currentViewModel is CountryDetailViewModel countryDetailViewModel)
            {
                await _navigationService.NavigateAsync<TravelAdviceViewModel, Country>(countryDetailViewModel.Country);
            }
        }

        /// <summary>
        /// Adds notifications for all cached countries or clears the notifications table.
        /// </summary>
        /// <param name="isFavorite">True is to add notifications for all cached countries, false is to remove them.</param>
        private async Task AddOrRemoveAllNotificationsAsync(bool isFavorite)
        {
            // When offline, it returns before touching the setting or the table.
            if (!await HasConnectionBeforeToggling())
            {
                return;
            }

            // The setting is stored before any table change, so it keeps the new value even if the
            // cached list is missing below and the method returns early.
            _settingsService.AllFavoriteCountriesEnabled = isFavorite;

            _dialogService.ShowLoading();

            if (!isFavorite)
            {
                await _databaseService.ClearTableAsync<NotificationEnabledCountry>();
            }
            else
            {
                // Reads from the cache only, so the countries that get notifications are exactly
                // those already cached.
                var countriesResult = await _dataService.GetCountriesAsync(RetrievalMode.CacheOnly);

                if (countriesResult?.Result == null)
                {
                    _dialogService.HideLoading();
                    return;
                }

                var favoriteCountries = new List<NotificationEnabledCountry>();
                foreach (CountrySummary countrySummary in countriesResult.Result)
                {
                    favoriteCountries.Add(new NotificationEnabledCountry
                    {
                        CountryId = countrySummary.Id,
                    });
                }

                // Clearing first lets InsertAllAsync, which does not replace rows, add every
                // cached country without clashing with existing rows. The table then holds exactly
                // the cached countries.
                await _databaseService.ClearTableAsync<NotificationEnabledCountry>();
                await _databaseService.InsertAllAsync(favoriteCountries);
            }

            // Both branches update the favorite timestamp and re-register.
            LastChangedConstants.FavoriteLastChanged = DateTime.UtcNow;
            await _notificationService.RegisterAsync();

            _dialogService.HideLoading();
        }

        /// <summary>
        /// Only NetworkAccess.None counts as offline; any other access level lets the caller
        /// continue.
        /// </summary>
        private async Task<bool> HasConnectionBeforeToggling()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.None)
            {
                string title = _translationService.Translate("Connectivity_Notification_Message_Favorite_Countries_Failed_Title");
                string body = _translationService.Translate("Connectivity_Notification_Message_Favorite_Countries_Failed_Message");

                await _dialogService.AlertAsync(body, title);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs its body only until IsFavoritesMigrated is set, and sets that flag after the copy.
        /// If the method throws partway through, the next call copies again, and InsertOrReplace
        /// replaces rows that were already copied.
        /// </summary>
        public async Task ConvertToNotificationEnabledCountryAsync()
        {
            if (!_settingsService.IsFavoritesMigrated)
            {
                // A null result is treated as an empty list, so the flag is still set and
                // registration still happens.
                IList<FavoriteCountry> favoriteCountries = await _databaseService.GetItemsAsync<FavoriteCountry>() ?? new List<FavoriteCountry>();
                foreach (FavoriteCountry favoriteCountry in favoriteCountries)
                {
                    await _databaseService.InsertOrReplaceAsync(new NotificationEnabledCountry
                    {
                        CountryId = favoriteCountry.CountryId
                    });
                }

                // Country notifications are switched on only when permission is granted and the
                // favorites notification setting was already on.
                if (await _notificationService.IsNotificationPermissionsGrantedAsync() && _settingsService.IsNotificationFavoritesEnabled)
                {
                    _settingsService.IsNotificationCountriesEnabled = true;
                }

                _settingsService.IsFavoritesMigrated = true;
                await _notificationService.RegisterAsync();
            }
        }

        /// <summary>
        /// Without notification permission, every notification-enabled country is removed.
        /// Registration runs in either case.
        /// </summary>
        public async Task DisableNotificationsWhenNoPermissionGranted()
        {
            if (!await _notificationService.IsNotificationPermissionsGrantedAsync())
            {
                await _databaseService.ClearTableAsync<NotificationEnabledCountry>();
            }

            await _notificationService.RegisterAsync();
        }
    }
}
