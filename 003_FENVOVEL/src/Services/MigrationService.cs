/*
 * Moves data left by an older app into this one and then deletes that app's files.
 * TryMigrationIfNeccessaryAsync picks one path per run. If the old SQLite database file exists, it
 * reads favourites and a notification installation id, re-adds the matching countries as
 * favourites, starts an unsubscribe from the old notification backend and deletes the old files.
 * Otherwise, if a legacy id is still stored in settings from an earlier failed unsubscribe, it
 * only retries that unsubscribe. The id stored through ISettingsService carries an unfinished
 * unsubscribe from one run to the next.
 */
using BraroNix.Database;
using BraroNix.Extensions;
using BraroNix.Logging;
using BraroNix.Network;
using FENVOVEL.Constants;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace FENVOVEL.Services
{
    public class MigrationService : IMigrationService
    {
        private readonly IAnalyticsService _analyticsService;
        private readonly ICountriesService _countriesService;
        private readonly IDataService _dataService;
        private readonly ISettingsService _settingsService;

        /// <summary>
        /// Recomputed on every access; all old-app paths sit under the user's documents folder.
        /// </summary>
        private string StoragePath => Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        private string DatabasePath => Path.Combine(StoragePath, "ReisAdvies.db");
        private string FlagsPath => Path.Combine(StoragePath, "Flags");
        private string DownloadsPath => Path.Combine(StoragePath, "Download");

        public MigrationService(IAnalyticsService analyticsService,
                                ICountriesService countriesService,
                                IDataService dataService,
                                ISettingsService settingsService)
        {
            _analyticsService = analyticsService;
            _countriesService = countriesService;
            _dataService = dataService;
            _settingsService = settingsService;
        }

        public async Task TryMigrationIfNeccessaryAsync()
        {
            try
            {
                var databaseFileExists = File.Exists(DatabasePath);
                var legacyAppId = _settingsService.LegacyAppIdToUnsubscribe;

                // The database branch wins: in that run the id comes from the old file, and a
                // stored id is only retried once the file is gone.
                if (databaseFileExists)
                {
                    await MigrateAsync();
                }
                else if (!string.IsNullOrEmpty(legacyAppId))
                {
                    await UnsubscribeNotificationsAsync(legacyAppId);
                }
                else
                {
                    Logging.Log(LogLevel.Info, "No migration necessary");
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a null country result in MigrateFavoritesAsync, is logged
                // and swallowed. If it happens before Cleanup, the file remains and migration is
                // attempted again on the next run.
                Logging.Log(LogLevel.Error, $"Failed migrating app with exception: {e?.Message}");
            }
        }

        private async Task MigrateAsync()
        {
            Logging.Log(LogLevel.Info, "Starting migration from 'Reisapp Fabrikam");

            var migrationDatabase = new UnencryptedDatabase();
            migrationDatabase.Initialize(DatabasePath);

            // Only the first UserData row is used; an empty table gives null, which skips the
            // unsubscribe step.
            var userData = (await migrationDatabase.GetItemsAsync<UserData>())?.FirstOrDefault();
            var favoriteCountries = await migrationDatabase.GetItemsAsync<FavoriteCountry>() ?? new List<FavoriteCountry>();
            // Closed before Cleanup deletes the file this connection points at.
            migrationDatabase.CloseConnection();

            await MigrateFavoritesAsync(favoriteCountries);
            if (!string.IsNullOrEmpty(userData?.NotificationInstallationId))
            {
                // Stored before the unsubscribe starts, so if that call fails, the next run finds
                // no database file and retries through the stored id.
                _settingsService.LegacyAppIdToUnsubscribe = userData.NotificationInstallationId;
                // Not awaited: Cleanup runs at once without waiting for the network call.
                UnsubscribeNotificationsAsync(userData.NotificationInstallationId).RunInBackground();
            }

            Cleanup();
        }

        private async Task MigrateFavoritesAsync(IList<FavoriteCountry> favoriteCountries)
        {
            Logging.Log(LogLevel.Info, $"Found {favoriteCountries.Count} favorites to migrate");
            var countriesResult = await _dataService.GetCountriesAsync(RetrievalMode.CacheFirst);
            // Matches old favourites to current countries by NormalizedName; three old favourites,
            // one of which is no longer in the list, yield two summaries.
            var countrySummaries = countriesResult.Result.Where(x => favoriteCountries.Any(y => y.NormalizedName == x.NormalizedName)).ToList();

            if (countrySummaries.Any())
            {
                await _countriesService.AddFavoritesAsync(countrySummaries, true);
                _analyticsService.TrackEvent("Conversie Fabrikam FENVOVEL", "Migratie afgerond 1/2", $"Totaal {countrySummaries.Count} favorieten");
            }

            Logging.Log(LogLevel.Info, "Finished migrating favorites");
        }

        private async Task UnsubscribeNotificationsAsync(string notificationId)
        {
            Logging.Log(LogLevel.Info, "Attempting to unsubscribe from the previous Reisapp backend");

            var success = false;
            var isConnected = Connectivity.NetworkAccess != NetworkAccess.None;

            if (isConnected)
            {
                var client = Network.CreateHttpClient();
                client.DefaultRequestHeaders.Add("Ocp-Apim-Subscription-Key", AppSettingsConstants.LegacyBackendHeader);
                client.BaseAddress = new Uri("https://api.registration.example/reisadvies/api/registration/v1/");
                // The id resolves against BaseAddress as the last path segment of the DELETE
                // request; a null response counts as failure.
                success = (await Network.DeleteAsync<string>(notificationId, httpClient: client))?.IsSuccess ?? false;
            }

            if (!success)
            {
                Logging.Log(LogLevel.Error, "Failed unsubscribing from old backend, will try next run");

                // Offline, no request was made, so no failure event is sent; the stored id is kept
                // in both cases.
                if (isConnected)
                {
                    _analyticsService.TrackEvent("Conversie Fabrikam FENVOVEL", "Migratie mislukt 2/2", "Uitschrijven notificaties niet gelukt");
                }
            }
            else
            {
                _analyticsService.TrackEvent("Conversie Fabrikam FENVOVEL", "Migratie afgerond 2/2", "Uitschrijven notificaties gelukt");
                // An empty id makes the IsNullOrEmpty check in TryMigrationIfNeccessaryAsync skip
                // unsubscribing on later runs.
                _settingsService.LegacyAppIdToUnsubscribe = string.Empty;
                Logging.Log(LogLevel.Error, "Finished unsubscribing from old backend");
            }
        }

        private void Cleanup()
        {
            try
            {
                Logging.Log(LogLevel.Info, "Cleaning up remaining files from old Fabrikam Reisapp");

                // File.Delete does not throw when the file is absent, but Directory.Delete does,
                // so the directories are checked first.
                File.Delete(DatabasePath);

                if (Directory.Exists(FlagsPath))
                    Directory.Delete(FlagsPath, true);

                if (Directory.Exists(DownloadsPath))
                    Directory.Delete(DownloadsPath, true);
            }
            catch
            {
                Logging.Log(LogLevel.Error, "Failed cleaning up files from old app");
            }
        }

        #region private classes
        /// <summary>
        /// Empty concrete subclass of BaseDatabase, used only to open the old file.
        /// </summary>
        private class UnencryptedDatabase : BaseDatabase
        {
            
        }

        /// <summary>
        /// Row of the old favourites table; only the normalized name is read.
        /// </summary>
        private class FavoriteCountry
        {
            [SQLite.PrimaryKey]
            public string NormalizedName { get; set; }
        }

        /// <summary>
        /// Row of the old user table; only NotificationInstallationId is read.
        /// </summary>
        private class UserData
        {
            [SQLite.PrimaryKey]
            public int Key { get; set; }

            public string NotificationInstallationId { get; set; }
        }
        #endregion
    }
}
