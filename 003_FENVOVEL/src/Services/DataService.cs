/*
 * Fetches backend content and returns it in a DataResult, combining a database-backed JSON cache,
 * embedded fallback files and HTTP requests. Each public getter builds a URL and passes it, with a
 * retrieval mode and an optional fallback file name, to a deduplicating wrapper. That wrapper
 * either serves the cache directly or shares one in-flight request per key through a dictionary of
 * completion sources. The core routine reads the cache row keyed by URL, may then call the network
 * with If-Modified-Since, writes successful responses back to the database, and fills in
 * translated error text when no data results. Country results also get favorite and notification
 * flags from database rows.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using BraroNix.Logging;
using BraroNix.Network;
using BraroNix.Network.Shared;
using FENVOVEL.Constants;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.Database;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils.Json;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace FENVOVEL.Services
{
    /// <inheritdoc />
    public class DataService : IDataService
    {
        #region Fields

        private readonly IDatabaseService _databaseService;
        private readonly ITranslationService _translationService;
        /// <summary>
        /// In-flight requests keyed by URL, retrieval mode, fallback file name and whether settings
        /// were null. A completed entry is replaced, not removed, so it stays here until the next
        /// call with the same key.
        /// </summary>
        private readonly ConcurrentDictionary<string, TaskCompletionSource<object>> _taskCompletionSources = new ConcurrentDictionary<string, TaskCompletionSource<object>>();

        /// <summary>
        /// Used whenever a caller passes no settings, for cache, fallback and network
        /// deserialization alike, so the two converters apply on every path.
        /// </summary>
        private readonly JsonSerializerSettings _jsonSerializerSettings = new JsonSerializerSettings
        {
            Converters = new List<JsonConverter>
            {
                new ContentItemJsonConverter(),
                new ContentItemListJsonConverter()
            }
        };

        #endregion

        #region Constructors

        public DataService(IDatabaseService databaseService, ITranslationService translationService)
        {
            _databaseService = databaseService;
            _translationService = translationService;
        }

        #endregion

        #region Methods

        #region Public Methods (IDataService)

        /// <inheritdoc />
        public async Task<DataResult<List<CountrySummary>>> GetCountriesAsync(RetrievalMode retrievalMode)
        {
            var url = UrlBuilder.Combine(AppSettingsConstants.BackendBaseUrl, AppSettingsConstants.GetCountriesUrl);
            // Falls back to the embedded Countries.json only when no cache row exists. The flags
            // are applied after the shared fetch, on the returned result.
            var result = await GetDataFromNetworkOrCacheConcurrentOptimized<List<CountrySummary>>(url, retrievalMode, "Countries.json");
            return await UpdateDataResultFavoriteStateAsync(result);
        }

        /// <inheritdoc />
        public async Task<DataResult<List<CountryLastModified>>> GetCountriesOpenDataLastModifiedAsync(RetrievalMode retrievalMode)
        {
            var url = UrlBuilder.Combine(AppSettingsConstants.BackendBaseUrl, AppSettingsConstants.GetCountriesLastModifiedUrl);
            var result = await GetDataFromNetworkOrCacheConcurrentOptimized<List<CountryLastModified>>(url, retrievalMode, "Empty.json");
            return result;
        }

        /// <inheritdoc />
        public async Task<DataResult<Country>> GetCountryAsync(int id, RetrievalMode retrievalMode)
        {
            // The id becomes a path segment, so each country is cached and deduplicated under its
            // own URL. With no fallback file, a country never loaded before has no data while
            // offline.
            var url = UrlBuilder.Combine(AppSettingsConstants.BackendBaseUrl, AppSettingsConstants.GetCountryUrl, id.ToString());
            var result = await GetDataFromNetworkOrCacheConcurrentOptimized<Country>(url, retrievalMode);
            return await UpdateDataResultFavoriteStateAsync(result);
        }

        /// <inheritdoc />
        public Task<DataResult<List<ContentBlock>>> GetEmergencyInfoAsync(RetrievalMode retrievalMode)
        {
            var url = UrlBuilder.Combine(AppSettingsConstants.BackendBaseUrl, AppSettingsConstants.GetEmergencyInfoUrl);
            return GetDataFromNetworkOrCacheConcurrentOptimized<List<ContentBlock>>(url, retrievalMode, "EmergencyInfo.json");
        }

        /// <inheritdoc />
        public Task<DataResult<List<ContentBlock>>> GetNewsItemsAsync(RetrievalMode retrievalMode)
        {
            var url = UrlBuilder.Combine(AppSettingsConstants.BackendBaseUrl, AppSettingsConstants.GetNewsItemsUrl);
            // No fallback name is passed, so news has data only from a stored cache row or the
            // network.
            return GetDataFromNetworkOrCacheConcurrentOptimized<List<ContentBlock>>(url, retrievalMode);
        }

        /// <inheritdoc />
        public Task<DataResult<WorldMap>> GetWorldMapAsync(RetrievalMode retrievalMode)
        {
            var url = UrlBuilder.Combine(AppSettingsConstants.BackendBaseUrl, AppSettingsConstants.GetWorldMapUrl);
            return GetDataFromNetworkOrCacheConcurrentOptimized<WorldMap>(url, retrievalMode, "WorldMap.json");
        }

        /// <inheritdoc />
        public Task<DataResult<ConversionData>> GetConversionDataAsync(RetrievalMode retrievalMode)
        {
            var url = UrlBuilder.Combine(AppSettingsConstants.BackendBaseUrl, AppSettingsConstants.GetConversionDataUrl);
            return GetDataFromNetworkOrCacheConcurrentOptimized<ConversionData>(url, retrievalMode, "ConversionData.json");
        }

        /// <inheritdoc />
        public Task<DataResult<More>> GetMoreAsync(RetrievalMode retrievalMode)
        {
            var url = UrlBuilder.Combine(AppSettingsConstants.BackendBaseUrl, AppSettingsConstants.GetMoreUrl);
            return GetDataFromNetworkOrCacheConcurrentOptimized<More>(url, retrievalMode, "More.json");
        }

        /// <inheritdoc />
        public Task<DataResult<List<ContentBlock>>> GetMoreAsync(string uri, RetrievalMode retrievalMode)
        {
            // Appends the uri to the same base as the parameterless overload, so each sub-page
            // gets its own cache row and in-flight key.
            var url = UrlBuilder.Combine(AppSettingsConstants.BackendBaseUrl, AppSettingsConstants.GetMoreUrl, uri);
            return GetDataFromNetworkOrCacheConcurrentOptimized<List<ContentBlock>>(url, retrievalMode, "Empty.json");
        }

        /// <inheritdoc />
        public async Task PreloadAllNetworkDataAsync()
        {
            // Loads the datasets one after another with the default mode, which fills their cache
            // rows. The core routine catches its own failures, so this catch sees exceptions
            // raised outside it, such as the wrapper's database lookup or the favorite update. The
            // first such exception skips the remaining loads.
            try
            {
                await GetCountriesAsync(RetrievalMode.Default);
                await GetNewsItemsAsync(RetrievalMode.Default);
                await GetWorldMapAsync(RetrievalMode.Default);
                await GetConversionDataAsync(RetrievalMode.Default);
                await GetEmergencyInfoAsync(RetrievalMode.Default);
                await GetMoreAsync(RetrievalMode.Default);
            }
            catch (Exception exception)
            {
                Logging.Log(LogLevel.Error, "Preloading failed with an exception. Exception: " + exception?.Message);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the data either from network or from cache depending on the retrieval mode.
        /// </summary>
        /// <typeparam name="T">The type of the result data.</typeparam>
        /// <param name="url">The URL.</param>
        /// <param name="retrievalMode">The retrieval mode.</param>
        /// <param name="jsonFallbackFileName">The json fallback file name.</param>
        /// <param name="jsonSerializerSettings">The optional json serializer settings.</param>
        /// <returns>The data result.</returns>
        private async Task<DataResult<T>> GetDataFromNetworkOrCache<T>(string url, RetrievalMode retrievalMode, string jsonFallbackFileName = null,
            JsonSerializerSettings jsonSerializerSettings = null) where T : class
        {
            var result = new DataResult<T>();
            CachedItem cachedItem = null;

            // Caller settings are kept; the shared converter settings are substituted only when
            // none are passed.
            jsonSerializerSettings ??= _jsonSerializerSettings;

            try
            {
                // Get from cache first
                if (retrievalMode != RetrievalMode.NetworkOnly)
                {
                    // NetworkOnly skips this block, so cachedItem stays null. The network step
                    // then sends no If-Modified-Since and creates a fresh row, and LastSuccess is
                    // not copied below.
                    cachedItem = await _databaseService.GetItemAsync<CachedItem>(url);
                    GetDataFromCache(cachedItem, result, jsonSerializerSettings, jsonFallbackFileName);
                }

                // Get from network
                if (Connectivity.NetworkAccess != NetworkAccess.None && retrievalMode != RetrievalMode.CacheOnly)
                {
                    // Default and NetworkOnly reach the network whenever it is available;
                    // CacheFirst does so only when the cache gave no data. For example, CacheFirst
                    // with a row that deserialized has IsDataAvailable set, so the request is
                    // skipped.
                    if (retrievalMode != RetrievalMode.CacheFirst || (retrievalMode == RetrievalMode.CacheFirst && !result.IsDataAvailable))
                    {
                        // Headers start empty on every request; the network step adds
                        // If-Modified-Since only when a cache header is stored and the cache was read.
                        var headers = new Dictionary<string, string>();

                        await GetDataFromNetwork(cachedItem, headers, url, result, jsonSerializerSettings);
                    }
                }

                if (cachedItem != null)
                {
                    // Uses the row read above. After a successful network call that same object
                    // carries the new request time, so LastSuccess reflects that call.
                    result.LastSuccess = cachedItem.LastSuccess;
                }

                // Logged as success when a cache-based mode produced data or the network answered
                // 200 or 304. Default mode that has only cached data after a failed request is
                // logged as a warning.
                if (((retrievalMode == RetrievalMode.CacheFirst || retrievalMode == RetrievalMode.CacheOnly) && result.IsDataAvailable) || result.IsNetworkSuccess)
                {
                    Logging.Log(LogLevel.Trace, $"Data Request ({retrievalMode}) finished. URL: '{url}'. IsSuccess: True, HasData: {result.IsDataAvailable}, DataResultOrigin: {result.DataResultOrigin}");
                }
                else
                {
                    Logging.Log(LogLevel.Warn, $"Data Request ({retrievalMode}) finished. URL: '{url}'. IsSuccess: False, HasData: {result.IsDataAvailable}, DataResultOrigin: {result.DataResultOrigin}, ErrorMessage: {result.ErrorMessage}");
                }
            }
            catch (Exception exception)
            {
                // Database and network exceptions are logged and swallowed; the result keeps
                // whatever was set before the throw.
                Logging.Log(LogLevel.Error, $"Data Request ({retrievalMode}) failed with an exception. URL: '{url}', Exception: '{exception?.Message}')");
            }

            // Return default error if the final result has no data
            if (!result.IsDataAvailable)
            {
                // Any result without data gets a translated title. A message from the failed
                // network response takes precedence over the generic translated text.
                result.ErrorTitle = _translationService.Translate(nameof(TranslateExtension.Connectivity_Notification_Title_Loading_Failed));
                result.ErrorMessage = !string.IsNullOrEmpty(result.ErrorMessage) ? result.ErrorMessage : _translationService.Translate(nameof(TranslateExtension.Connectivity_Notification_Message_Loading_Failed));
            }

            return result;
        }

        /// <summary>
        /// Gets the data from cache.
        /// </summary>
        /// <typeparam name="T">The type of the result data.</typeparam>
        /// <param name="cachedItem">The cached item.</param>
        /// <param name="result">The result.</param>
        /// <param name="jsonSerializerSettings">The optional json serializer settings.</param>
        /// <param name="jsonFallbackFileName">The json fallback file name.</param>
        private void GetDataFromCache<T>(CachedItem cachedItem, DataResult<T> result, JsonSerializerSettings jsonSerializerSettings, string jsonFallbackFileName)
        {
            // A stored row blocks the embedded fallback even when its JSON fails to deserialize;
            // the fallback file is read only when there is no row at all.
            if (cachedItem != null)
            {
                if (TryGetDataFromJsonString(cachedItem.JsonValue, out T resultData, jsonSerializerSettings))
                {
                    result.DataResultOrigin = DataResultOrigin.Cache;

                    result.IsDataAvailable = true;
                    result.Result = resultData;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(jsonFallbackFileName) && TryGetJsonFromFallback(jsonFallbackFileName, out var fallbackJson))
                {
                    if (TryGetDataFromJsonString(fallbackJson, out T resultData, jsonSerializerSettings))
                    {
                        // Fallback data gets the same Cache origin as stored rows.
                        result.DataResultOrigin = DataResultOrigin.Cache;

                        result.IsDataAvailable = true;
                        result.Result = resultData;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the data from network.
        /// </summary>
        /// <typeparam name="T">The type of the result data.</typeparam>
        /// <param name="cachedItem">The cached item.</param>
        /// <param name="headers">The headers.</param>
        /// <param name="url">The URL.</param>
        /// <param name="result">The result.</param>
        /// <param name="jsonSerializerSettings">The json serializer settings.</param>
        private async Task GetDataFromNetwork<T>(CachedItem cachedItem, Dictionary<string, string> headers, string url, DataResult<T> result, JsonSerializerSettings jsonSerializerSettings)
        {
            // The request is made conditional only when a header is stored and cached data was
            // actually deserialized, so a 304 answer always has a Result to keep. A row with
            // broken JSON gets a full response instead.
            if (!string.IsNullOrEmpty(cachedItem?.CacheHeader) && result.Result != null)
            {
                headers.Add("If-Modified-Since", cachedItem.CacheHeader);
            }

            // Taken before the request and stored in RFC 1123 format ('R') as the next
            // If-Modified-Since value, so server changes made while the request runs still count
            // as newer.
            var requestDateTime = DateTime.UtcNow;

            var networkResponse = await Network.GetAsync<T>(url, null, null, headers, null, jsonSerializerSettings);

            if (networkResponse.IsSuccess || networkResponse.StatusCode == 304) // 304 Not Modified
            {
                // HTTP Status Code 200 OK - > in contrast to 304 Not Modified
                if (networkResponse.StatusCode != 304)
                {
                    // A first download has no row yet. The new row is keyed by URL, the same key
                    // the cache lookup uses.
                    if (cachedItem == null)
                    {
                        cachedItem = new CachedItem
                        {
                            Url = url
                        };
                    }

                    // The raw response text is stored and is deserialized with the same settings
                    // on the next cache read.
                    cachedItem.JsonValue = networkResponse.RawResult;
                    result.Result = networkResponse.Result;
                }

                if (cachedItem != null)
                {
                    cachedItem.CacheHeader = requestDateTime.ToString("R");
                    cachedItem.LastSuccess = requestDateTime;
                }

                // The row is written on every 200 or 304, so a 304 also refreshes CacheHeader and
                // LastSuccess in the database.
                await _databaseService.InsertOrReplaceAsync(cachedItem);
                // The origin becomes Network even for a 304, where the data itself came from the
                // cache.
                result.DataResultOrigin = DataResultOrigin.Network;
                result.IsDataAvailable = true;
                result.IsNetworkSuccess = true;
            }
            else if (result.DataResultOrigin == default(DataResultOrigin))
            {
                // The network error is recorded only while DataResultOrigin still holds its
                // default value. The core routine then shows this message instead of the generic
                // text.
                result.ErrorMessage = networkResponse.ErrorMessage;
            }
        }

        /// <summary>
        /// Gets data from network or from cache with concurrency optimized
        /// </summary>
        private async Task<DataResult<T>> GetDataFromNetworkOrCacheConcurrentOptimized<T>(string url, RetrievalMode retrievalMode, string jsonFallbackFileName = null,
            JsonSerializerSettings jsonSerializerSettings = null) where T : class
        {
            // This lookup runs outside the core routine's try, so a database exception reaches the
            // caller. The core routine reads the same row again.
            var isCachedItemAvailable = (await _databaseService.GetItemAsync<CachedItem>(url)) != null;

            // && binds tighter than ||, so CacheOnly always, and CacheFirst only with an existing
            // row, skip the shared task. CacheFirst is downgraded to CacheOnly here, so a row that
            // fails to deserialize yields no data instead of a network request.
            if (retrievalMode == RetrievalMode.CacheOnly || retrievalMode == RetrievalMode.CacheFirst && isCachedItemAvailable)
            {
                return await GetDataFromNetworkOrCache<T>(url, RetrievalMode.CacheOnly, jsonFallbackFileName, jsonSerializerSettings);
            }

            // Example: url 'U', mode Default, fallback 'Countries.json' and no settings give
            // 'UDefaultCountries.jsonTrue'. The same URL requested with another mode or fallback
            // therefore does not share a task.
            var key = $"{url}{retrievalMode}{jsonFallbackFileName}{jsonSerializerSettings == null}";

            _taskCompletionSources.TryGetValue(key, out var addedTaskCompletionSource);

            var addedTask = addedTaskCompletionSource?.Task;

            // A pending task for the same key is awaited instead of issuing another request, and
            // all waiters get the same DataResult instance. The 'as' cast yields null if the
            // stored result has another type.
            if (addedTask != null && !addedTask.IsCompleted)
            {
                Logging.Log(LogLevel.Trace, "Waiting for existing Task for " + url + " to complete...");

                var data = await addedTask as DataResult<T>;

                Logging.Log(LogLevel.Trace, "Returning result from existing Task for " + url);

                return data;
            }

            // From here this caller runs the fetch itself. A completed entry is swapped for a new
            // completion source, which is added only when the slot was empty or the old entry was
            // removed.
            addedTaskCompletionSource = new TaskCompletionSource<object>();
            var isRemoved = false;

            if (addedTask != null)
            {
                isRemoved = _taskCompletionSources.TryRemove(key, out _);
            }

            if (addedTask == null || isRemoved)
            {
                // If another caller added an entry for this key in the meantime, TryAdd fails.
                // This caller still fetches on its own, and its completion source is simply not
                // shared.
                _ = _taskCompletionSources.TryAdd(key, addedTaskCompletionSource);
            }

            var dataResult = await GetDataFromNetworkOrCache<T>(url, retrievalMode, jsonFallbackFileName, jsonSerializerSettings);
            // Releases every caller waiting on this key with this result.
            addedTaskCompletionSource.SetResult(dataResult);

            return dataResult;
        }

        /// <summary>
        /// Deserialize data from JSON
        /// </summary>
        /// <returns><c>true</c> on successful completion, <c>false</c> otherwise.</returns>
        private bool TryGetDataFromJsonString<T>(string json, out T data, JsonSerializerSettings jsonSerializerSettings = null)
        {
            // data stays default when deserialization throws. A call may still succeed with null,
            // for example on the JSON literal null, and report true.
            data = default;

            try
            {
                data = jsonSerializerSettings != null
                    ? JsonConvert.DeserializeObject<T>(json, jsonSerializerSettings)
                    : JsonConvert.DeserializeObject<T>(json);

                return true;
            }
            catch (Exception exception)
            {
                // The whole JSON text is written to the error log.
                Logging.Log(LogLevel.Error, $"Failed deserializing {json}, exception: {exception.Message}");
                return false;
            }
        }

        /// <summary>
        /// Gets the json from embedded fallback file
        /// </summary>
        /// <returns><c>true</c> on successful completion, <c>false</c> otherwise.</returns>
        private bool TryGetJsonFromFallback(string jsonFallbackFileName, out string json)
        {
            json = string.Empty;

            var assembly = GetType().Assembly;
            // Example: 'Countries.json' resolves to the manifest resource
            // 'FENVOVEL.Resources.Fallback.Countries.json' in this service's assembly.
            var resourcePath = $"FENVOVEL.Resources.Fallback.{jsonFallbackFileName}";

            try
            {
                // GetManifestResourceStream returns null for an unknown name. The StreamReader
                // constructor then throws, and the catch turns that into false.
                using (var streamReader = new System.IO.StreamReader(assembly.GetManifestResourceStream(resourcePath)))
                {
                    json = streamReader.ReadToEnd();
                }

                return true;
            }
            catch (Exception exception)
            {
                Logging.Log(LogLevel.Error, $"Failed loading embedded file {jsonFallbackFileName}, exception: {exception.Message}");
                return false;
            }
        }

        /// <summary>
        /// Updates the data result favorite state.
        /// </summary>
        /// <param name="countrySummaryDataResult">The country summary data result.</param>
        /// <returns>The updated country summary data result.</returns>
        private async Task<DataResult<List<CountrySummary>>> UpdateDataResultFavoriteStateAsync(DataResult<List<CountrySummary>> countrySummaryDataResult)
        {
            if (countrySummaryDataResult.IsDataAvailable && countrySummaryDataResult.Result.Any())
            {
                // All rows of both tables are loaded, and a null return counts as an empty list.
                var favoriteCountries = await _databaseService.GetItemsAsync<FavoriteCountry>(null) ?? new List<FavoriteCountry>();
                var notifyEnabledCountries = await _databaseService.GetItemsAsync<NotificationEnabledCountry>(null) ?? new List<NotificationEnabledCountry>();

                // Each row is matched by a linear search, so the cost is rows times countries.
                // Flags are only ever set to true here, so countries without a row keep their
                // deserialized value.
                foreach (var favoriteCountry in favoriteCountries)
                {
                    var country = countrySummaryDataResult.Result.FirstOrDefault(x => x.Id == favoriteCountry.CountryId);
                    if (country != null)
                    {
                        country.IsFavorite = true;
                    }
                }

                foreach (var notificationEnabledCountry in notifyEnabledCountries)
                {
                    var country = countrySummaryDataResult.Result.FirstOrDefault(x => x.Id == notificationEnabledCountry.CountryId);
                    if (country != null)
                    {
                        country.IsNotificationsEnabled = true;
                    }
                }
            }

            return countrySummaryDataResult;
        }

        /// <summary>
        /// Updates the data result favorite state.
        /// </summary>
        /// <param name="countryDataResult">The country data result.</param>
        /// <returns>The updated country data result.</returns>
        private async Task<DataResult<Country>> UpdateDataResultFavoriteStateAsync(DataResult<Country> countryDataResult)
        {
            if (countryDataResult.IsDataAvailable)
            {
                // Unlike the list overload, both flags are looked up by the country's Id and
                // always assigned, so a missing row sets them to false.
                var favoriteCountry = await _databaseService.GetItemAsync<FavoriteCountry>(countryDataResult.Result.Id);
                var isFavorite = favoriteCountry != null;

                var notificationEnabledCountry = await _databaseService.GetItemAsync<NotificationEnabledCountry>(countryDataResult.Result.Id);
                var isNotificationEnabled = notificationEnabledCountry != null;

                countryDataResult.Result.IsFavorite = isFavorite;
                countryDataResult.Result.IsNotificationsEnabled = isNotificationEnabled;
            }

            return countryDataResult;
        }

        #endregion

        #endregion
    }
}
