/*
 * Keeps a user's favorite countries and per-country notification opt-ins as FavoriteCountry and
 * NotificationEnabledCountry rows, and opens the country detail and travel advice screens. Any
 * change to notification rows first passes HasConnectionBeforeToggling, which alerts the user and
 * stops when there is no network access. After stored rows change, the service stamps a
 * LastChangedConstants timestamp with the current UTC time and calls the notification service's
 * RegisterAsync. Most operations wrap their work in the dialog service's loading indicator.
 * Navigation looks the country up in the cached list, then fetches its full data, and pushes a
 * screen only when data is available.
 */
using BraroNix.Logging;
using FENVOVEL.Constants;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Database;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.ViewModels;
using Microsoft.Maui.Networking;

namespace FENVOVEL.Services;

public class CountriesService : ICountriesService
{
    private readonly IDatabaseService _databaseService;
    private readonly IDataService _dataService;
    private readonly IDialogService _dialogService;
    private readonly INavigationService _navigationService;
    private readonly INotificationService _notificationService;
    private readonly ITranslationService _translationService;
    private readonly ISettingsService _settingsService;

    public CountriesService(
        IDatabaseService databaseService,
        IDataService dataService,
        IDialogService dialogService,
        INavigationService navigationService,
        INotificationService notificationService,
        ITranslationService translationService,
        ISettingsService settingsService)
    {
        _databaseService = databaseService;
        _dataService = dataService;
        _dialogService = dialogService;
        _navigationService = navigationService;
        _notificationService = notificationService;
        _translationService = translationService;
        _settingsService = settingsService;
    }

    public Task AddAllNotificationsAsync()
    {
        return AddOrRemoveAllNotificationsAsync(true);
    }

    public Task RemoveAllNotificationsAsync()
    {
        return AddOrRemoveAllNotificationsAsync(false);
    }

    /// <summary>
    /// Builds one FavoriteCountry row per summary and writes them with insert-or-replace, so a
    /// country that is already a favorite is overwritten rather than rejected. An empty list writes
    /// nothing but still stamps the timestamp and re-registers.
    /// </summary>
    public async Task AddFavoritesAsync(IList<CountrySummary> countrySummaries)
    {
        _dialogService.ShowLoading();

        var favoriteCountries = new List<FavoriteCountry>();
        foreach (var countrySummary in countrySummaries)
        {
            favoriteCountries.Add(new FavoriteCountry { CountryId = countrySummary.Id });
        }

        await _databaseService.InsertOrReplaceAllAsync(favoriteCountries);

        LastChangedConstants.FavoriteLastChanged = DateTime.UtcNow;
        await _notificationService.RegisterAsync();
        _dialogService.HideLoading();
    }

    public async Task ToggleFavoriteAsync(CountrySummary countrySummary)
    {
        if (countrySummary != null)
        {
            _dialogService.ShowLoading();
            // The flag is flipped first, so the branch below reads the new state: true means the
            // country was just added.
            countrySummary.IsFavorite = !countrySummary.IsFavorite;

            if (countrySummary.IsFavorite)
            {
                await _databaseService.InsertOrReplaceAsync(new FavoriteCountry { CountryId = countrySummary.Id });
            }
            else
            {
                // Removing a favorite that still has notifications asks the user whether to turn
                // those off too. The favorite row is deleted below whatever the answer is.
                if (countrySummary.IsNotificationsEnabled)
                {
                    var result = await _dialogService.ConfirmAsync(
                        string.Format(_translationService.Translate("Confirm_Notifications_Country_Body"), countrySummary.Name),
                        _translationService.Translate("Confirm_Notifications_Country_Title"),
                        _translationService.Translate("Confirm_Notifications_Country_Yes"),
                        _translationService.Translate("Confirm_Notifications_Country_No"),
                        false);

                    // Only when the user confirms and the device is online is the notification
                    // flag cleared and ToggleNotificationsAsync called, which reads the cleared
                    // flag and deletes the NotificationEnabledCountry row.
                    if (result && Connectivity.NetworkAccess != NetworkAccess.None)
                    {
                        countrySummary.IsNotificationsEnabled = false;

                        await ToggleNotificationsAsync(countrySummary);

                        LastChangedConstants.NotificationsLastChanged = DateTime.UtcNow;
                    }
                }

                var favoriteCountry = await _databaseService.GetItemAsync<FavoriteCountry>(countrySummary.Id);
                if (favoriteCountry != null)
                {
                    await _databaseService.DeleteAsync(favoriteCountry);
                }
            }

            LastChangedConstants.FavoriteLastChanged = DateTime.UtcNow;
            _dialogService.HideLoading();
        }
    }

    /// <summary>
    /// Expects the caller to have already set IsNotificationsEnabled to the wanted state; this
    /// method only stores that state. Returns false only when offline, leaving nothing changed. A
    /// null summary returns true without doing anything.
    /// </summary>
    public async Task<bool> ToggleNotificationsAsync(CountrySummary countrySummary)
    {
        if (countrySummary != null)
        {
            var allowedToToggle = await HasConnectionBeforeToggling();
            if (!allowedToToggle)
            {
                return false;
            }

            _dialogService.ShowLoading();

            if (countrySummary.IsNotificationsEnabled)
            {
                await _databaseService.InsertOrReplaceAsync(new NotificationEnabledCountry { CountryId = countrySummary.Id });
            }
            else
            {
                var notificationCountry = await _databaseService.GetItemAsync<NotificationEnabledCountry>(countrySummary.Id);
                if (notificationCountry != null)
                {
                    await _databaseService.DeleteAsync(notificationCountry);
                }
            }

            LastChangedConstants.NotificationsLastChanged = DateTime.UtcNow;

            await _notificationService.RegisterAsync();

            _dialogService.HideLoading();
        }

        return true;
    }

    public async Task NavigateToCountryAsync(int countryId)
    {
        _dialogService.ShowLoading();

        // CacheOnly means a country absent from the cached list makes the method return quietly,
        // with no alert and no navigation.
        var countriesResult = await _dataService.GetCountriesAsync(RetrievalMode.CacheOnly);
        var countrySummary = countriesResult.Result?.FirstOrDefault(x => x.Id == countryId);
        if (countrySummary is null)
        {
            _dialogService.HideLoading();
            return;
        }

        var countryResult = await _dataService.GetCountryAsync(countrySummary.Id, RetrievalMode.Default);

        // IsLoadedFromCache is true whenever the fetch did not succeed over the network, so the
        // detail screen can tell the user the data may be stale.
        var vm = new CountryDetailViewModelParameters
        {
            Country = countryResult.Result,
            LastSuccess = countryResult.LastSuccess.GetValueOrDefault(),
            IsLoadedFromCache = !countryResult.IsNetworkSuccess
        };

        if (countryResult.IsNetworkSuccess && countryResult?.LastSuccess is null)
            LastChangedConstants.FavoriteLastChanged = DateTime.UtcNow;

        _dialogService.HideLoading();
        // The loading indicator is hidden before this check so the alert is not shown over it.
        // Without data, the user gets an alert and no screen is pushed.
        if (!countryResult.IsDataAvailable)
        {
            var notificationTitle = _translationService.Translate("Connectivity_Notification_Title_Loading_Failed");
            var notificationMessage = _translationService.Translate("Connectivity_Notification_Message_Country_No_Cache");
            await _dialogService.AlertAsync(notificationMessage, notificationTitle);
            return;
        }

        await _navigationService.NavigateAsync<CountryDetailViewModel, CountryDetailViewModelParameters>(vm, NavigationType.Push);
    }

    /// <summary>
    /// Opens the detail screen first, then waits about 200 ms behind the loading indicator before
    /// checking the current view model. The travel advice screen is pushed only if the current view
    /// model is a CountryDetailViewModel, and it uses that view model's Country.
    /// </summary>
    public async Task NavigateToCountryTravelAdviceAsync(int countryId)
    {
        await NavigateToCountryAsync(countryId);

        _dialogService.ShowLoading();
        await Task.Delay(200);
        _dialogService.HideLoading();

        if (_navigationService.CurrentViewModel is CountryDetailViewModel countryViewModel)
        {
            await _navigationService.NavigateAsync<TravelAdviceViewModel, Country>(countryViewModel.Country, NavigationType.Push);
        }
    }

    /// <summary>
    /// The parameter chooses between enabling (true) and disabling (false) notifications for all
    /// countries. The settings flag is written before any table change.
    /// </summary>
    private async Task AddOrRemoveAllNotificationsAsync(bool isFavorite)
    {
        var allowedToToggle = await HasConnectionBeforeToggling();
        if (!allowedToToggle)
        {
            return;
        }

        _settingsService.AllFavoriteCountriesEnabled = isFavorite;
        _dialogService.ShowLoading();

        if (!isFavorite)
        {
            await _databaseService.ClearTableAsync<NotificationEnabledCountry>();
        }
        else
        {
            // Enabling covers every country in the cached list, not just favorites. If there is no
            // cached list, the method returns without touching the table.
            var allCountries = await _dataService.GetCountriesAsync(RetrievalMode.CacheOnly);
            if (allCountries?.Result == null)
            {
                _dialogService.HideLoading();
                return;
            }

            var favoriteCountries = new List<NotificationEnabledCountry>();
            foreach (var country in allCountries.Result)
            {
                favoriteCountries.Add(new NotificationEnabledCountry { CountryId = country.Id });
            }

            // The table is cleared first so that InsertAllAsync starts from an empty table,
            // leaving exactly one row per cached country.
            await _databaseService.ClearTableAsync<NotificationEnabledCountry>();
            await _databaseService.InsertAllAsync(favoriteCountries);
        }

        LastChangedConstants.FavoriteLastChanged = DateTime.UtcNow;
        await _notificationService.RegisterAsync();
        _dialogService.HideLoading();
    }

    private async Task<bool> HasConnectionBeforeToggling()
    {
        if (Connectivity.NetworkAccess == NetworkAccess.None)
        {
            var notificationTitle = _translationService.Translate("Connectivity_Notification_Message_Favorite_Countries_Failed_Title");
            var notificationMessage = _translationService.Translate("Connectivity_Notification_Message_Favorite_Countries_Failed_Message");
            await _dialogService.AlertAsync(notificationMessage, notificationTitle);

            return false;
        }

        return true;
    }

    /// <summary>
    /// Runs once, guarded by IsFavoritesMigrated. It copies each stored favorite into a
    /// NotificationEnabledCountry row. A null result from GetItemsAsync is treated as an empty
    /// list.
    /// </summary>
    public async Task ConvertToNotificationEnabledCountryAsync()
    {
        if (!_settingsService.IsFavoritesMigrated)
        {
            var favoriteCountries = await _databaseService.GetItemsAsync<FavoriteCountry>() ?? new List<FavoriteCountry>();

            foreach (var favoriteCountry in favoriteCountries)
            {
                await _databaseService.InsertOrReplaceAsync(new NotificationEnabledCountry { CountryId = favoriteCountry.CountryId });
            }

            var didGrantAccess = await _notificationService.IsNotificationPermissionsGrantedAsync();
            // Country notifications are switched on only if the user has granted notification
            // permission and the older favorites notification setting was on.
            if (didGrantAccess && _settingsService.IsNotificationFavoritesEnabled)
            {
                _settingsService.IsNotificationCountriesEnabled = true;
            }

            _settingsService.IsFavoritesMigrated = true;

            await _notificationService.RegisterAsync();
        }
    }

    /// <summary>
    /// Without notification permission, every per-country opt-in is removed. RegisterAsync is
    /// called in both cases.
    /// </summary>
    public async Task DisableNotificationsWhenNoPermissionGranted()
    {
        var didGrantAccess = await _notificationService.IsNotificationPermissionsGrantedAsync();
        if (!didGrantAccess)
        {
            await _databaseService.ClearTableAsync<NotificationEnabledCountry>();
        }

        await _notificationService.RegisterAsync();
    }
}
