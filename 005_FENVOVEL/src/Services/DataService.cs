/*
 * Loads content lists and pages from backend URLs, storing each response's raw JSON in the
 * database keyed by URL and falling back to JSON files embedded in the assembly. Every public
 * getter goes through GetDataFromNetworkOrCacheConcurrentOptimized. That method answers cache-only
 * requests directly and lets identical concurrent requests share one call to
 * GetDataFromNetworkOrCache. GetDataFromNetworkOrCache reads the cache or fallback first, then may
 * query the network with an If-Modified-Since header and write the refreshed row back. Country
 * results then get favorite and notification flags overlaid from their own database tables.
 */
using Newtonsoft.Json;
using System.Collections.Concurrent;
using BraroNix.Logging;
using BraroNix.Network;
using FENVOVEL.Constants;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.Database;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils.Json;
using System.Linq.Expressions;
using System.Reflection;

namespace FENVOVEL.Services
{
    public class DataService : IDataService
    {
        private readonly IDatabaseService _databaseService;
        private readonly ITranslationService _translationService;
        /// <summary>
        /// Maps a request key to the completion source of the call last started for it. Entries
        /// stay after completion and are replaced by the next non-cache call with the same key.
        /// </summary>
        private readonly ConcurrentDictionary<string, TaskCompletionSource<object>> _taskCompletionSources = new();
        /// <summary>
        /// Shared settings with the content item converters, used whenever a caller passes no
        /// settings of its own.
        /// </summary>
        private readonly JsonSerializerSettings _jsonSerializerSettings = new JsonSerializerSettings
        {
            Converters = new List<JsonConverter>
            {
                new ContentItemJsonConverter(),
                new ContentItemListJsonConverter()
            }
        };

        public DataService(IDatabaseService databaseService, ITranslationService translationService)
        {
            _databaseService = databaseService;
            _translationService = translationService;
        }

        public async Task<DataResult<List<CountrySummary>>> GetCountriesAsync(RetrievalMode retrievalMode)
        {
            var dataResult = await GetDataFromNetworkOrCacheConcurrentOptimized<List<CountrySummary>>(
                UrlBuilder.Combine(AppSettingsConstants.BackendBaseUrl, AppSettingsConstants.GetCountriesUrl),
                retrievalMode,
                "Countries.json"
                );
            // The flags live in separate tables, so they are overlaid on every result, whether it
            // came from cache, fallback or network.
            return await UpdateDataResultFavoriteStateAsync(dataResult);
        }

        public async Task<DataResult<List<CountryLastModified>>> GetCountriesOpenDataLastModifiedAsync(RetrievalMode retrievalMode)
        {
            return await GetDataFromNetworkOrCacheConcurrentOptimized<List<CountryLastModified>>(
                UrlBuilder.Combine(AppSettingsConstants.BackendBaseUrl, AppSettingsConstants.GetCountriesLastModifiedUrl),
                retrievalMode,
                "Empty.json"
                );
        }

        public async Task<DataResult<Country>> GetCountryAsync(int id, RetrievalMode retrievalMode)
        {
            // No fallback file is given, so a country never fetched before has no data offline.
            // The id becomes the last URL segment and thus part of the cache and dedup keys.
            var dataResult = await GetDataFromNetworkOrCacheConcurrentOptimized<Country>(
                UrlBuilder.Combine(AppSettingsConstants.BackendBaseUrl, AppSettingsConstants.GetCountryUrl, id.ToString()),
                retrievalMode);
            
            return await UpdateDataResultFavoriteStateAsync(dataResult);
        }

        public Task<DataResult<List<ContentBlock>>> GetEmergencyInfoAsync(RetrievalMode retrievalMode) => 
            GetDataFromNetworkOrCacheConcurrentOptimized<List<ContentBlock>>(
                 UrlBuilder.Combine(AppSettingsConstants.BackendBaseUrl, AppSettingsConstants.GetEmergencyInfoUrl), 
                 retrievalMode, 
                 "EmergencyInfo.json"
                 );
        public Task<DataResult<List<ContentBlock>>> GetNewsItemsAsync(RetrievalMode retrievalMode) => 
            GetDataFromNetworkOrCacheConcurrentOptimized<List<ContentBlock>>(
                UrlBuilder.Combine(AppSettingsConstants.BackendBaseUrl, AppSettingsConstants.GetNewsItemsUrl), 
                retrievalMode
                ); 

        public Task<DataResult<WorldMap>> GetWorldMapAsync(RetrievalMode retrievalMode) => 
            GetDataFromNetworkOrCacheConcurrentOptimized<WorldMap>(
                UrlBuilder.Combine(AppSettingsConstants.BackendBaseUrl, AppSettingsConstants.GetWorldMapUrl),
                retrievalMode,
                "WorldMap.json"
                ); 

        public Task<DataResult<ConversionData>> GetConversionDataAsync(RetrievalMode retrievalMode) => 
            GetDataFromNetworkOrCacheConcurrentOptimized<ConversionData>(
                UrlBuilder.Combine(AppSettingsConstants.BackendBaseUrl, AppSettingsConstants.GetConversionDataUrl),
                retrievalMode,
                "ConversionData.json"
            );

        public Task<DataResult<More>> GetMoreAsync(RetrievalMode retrievalMode) => 
            GetDataFromNetworkOrCacheConcurrentOptimized<More>(
                UrlBuilder.Combine(AppSettingsConstants.BackendBaseUrl, AppSettingsConstants.GetMoreUrl),
                retrievalMode,
                "More.json"
                );

        /// <summary>
        /// The uri is appended as a further path segment, so each sub-page gets its own cache row
        /// and dedup key.
        /// </summary>
        public Task<DataResult<List<ContentBlock>>> GetMoreAsync(string uri, RetrievalMode retrievalMode) => 
            GetDataFromNetworkOrCacheConcurrentOptimized<List<ContentBlock>>(
                UrlBuilder.Combine(AppSettingsConstants.BackendBaseUrl, AppSettingsConstants.GetMoreUrl, uri),
                retrievalMode,
                "Empty.json"
                );


        /// <summary>
        /// Fetches each dataset in turn with RetrievalMode.Default, which reads the cache and then
        /// also goes to the network when online, so the database is filled for later cache reads.
        /// The results are discarded, and an exception escaping any call skips the remaining ones.
        /// </summary>
        public async Task PreloadAllNetworkDataAsync()
        {
            try
            {
                await GetCountriesAsync(RetrievalMode.Default);
                await GetNewsItemsAsync(RetrievalMode.Default);
                await GetWorldMapAsync(RetrievalMode.Default);
                await GetConversionDataAsync(RetrievalMode.Default);
                await GetEmergencyInfoAsync(RetrievalMode.Default);
                await GetMoreAsync(RetrievalMode.Default);
            }
            catch (Exception ex)
            {
                Logging.Log(LogLevel.Error, $"Preloading failed with an exception. Exception: {ex?.Message}");
            }
        }

        /// <summary>
        /// Exceptions are logged rather than thrown, and whatever was filled into result before the
        /// exception is returned.
        /// </summary>
        private async Task<DataResult<T>> GetDataFromNetworkOrCache<T>(
            string url, 
            RetrievalMode retrievalMode, 
            string jsonFallbackFileName = null, 
            JsonSerializerSettings jsonSerializerSettings = null) where T : class
        {
            var result = new DataResult<T>();
            CachedItem cachedItem = null;
            jsonSerializerSettings ??= _jsonSerializerSettings;
            
            try
            {
                // NetworkOnly skips the database read, so cachedItem stays null and no
                // If-Modified-Since header is sent.
                if (retrievalMode != RetrievalMode.NetworkOnly)
                {
                    cachedItem = await _databaseService.GetItemAsync<CachedItem>(url);
                    GetDataFromCache(cachedItem, result, jsonSerializerSettings, jsonFallbackFileName);
                }

                // Goes to the network when there is any connectivity, the mode is not CacheOnly,
                // and CacheFirst has found nothing. Example: Default with a cached row reads the
                // cache and still fetches, while CacheFirst with the same row stops after the
                // cache.
                if (Connectivity.NetworkAccess != NetworkAccess.None && retrievalMode != RetrievalMode.CacheOnly &&
                    (retrievalMode != RetrievalMode.CacheFirst || !result.IsDataAvailable))
                {
                    var headers = new Dictionary<string, string>();
                    await GetDataFromNetwork(cachedItem, headers, url, result, jsonSerializerSettings);
                }

                if (cachedItem != null)
                {
                    // The row read at the start has already been updated in place by a successful
                    // network call, so its LastSuccess is current.
                    result.LastSuccess = cachedItem.LastSuccess;
                }
                
                // Success means a cache-oriented mode produced data, or the network answered with
                // success or 304. Default or NetworkOnly left with only cached data logs a
                // warning.
                if ((((retrievalMode == RetrievalMode.CacheFirst || retrievalMode == RetrievalMode.CacheOnly) &&
                      result.IsDataAvailable) || result.IsNetworkSuccess))
                {
                    Logging.Log(LogLevel.Debug, $"Data Request ({retrievalMode}) finished. URL: '{url}'. IsSuccess: True, HasData: {result.IsDataAvailable}, DataResultOrigin: {result.DataResultOrigin}");
                }
                else
                {
                    Logging.Log(LogLevel.Warning,$"Data Request ({retrievalMode}) finished. URL: '{url}'. IsSuccess: False, HasData: {result.IsDataAvailable}, DataResultOrigin: {result.DataResultOrigin}, ErrorMessage: {result.ErrorMessage}");
                }

            }
            catch (Exception ex)
            {
                Logging.Log(LogLevel.Error,$"Data Request ({retrievalMode}) failed with an exception. URL: '{url}', Exception: '{ex?.Message}')");
            }

            // Error texts are set only when no data at all was obtained. A network error message
            // captured earlier takes precedence over the generic text.
            if (!result.IsDataAvailable)
            {
                result.ErrorTitle = _translationService.Translate("Connectivity_Notification_Title_Loading_Failed");
                result.ErrorMessage = !string.IsNullOrEmpty(result.ErrorMessage) ? result.ErrorMessage : _translationService.Translate("Connectivity_Notification_Message_Loading_Failed");
            }

            return result;
        }

        /// <summary>
        /// Uses the cached row if one exists, otherwise the embedded fallback file; both paths mark
        /// the origin as Cache. A cached row whose JSON fails to deserialize leaves result empty
        /// and does not fall back to the embedded file.
        /// </summary>
        private void GetDataFromCache<T>(
            CachedItem cachedItem, 
            DataResult<T> result, 
            JsonSerializerSettings jsonSerializerSettings,
            string jsonFallbackFileName) where T : class
        {
            if (cachedItem != null)
            {
                if (TryGetDataFromJsonString(cachedItem.JsonValue, out T data, jsonSerializerSettings))
                {
                    result.DataResultOrigin = DataResultOrigin.Cache;
                    result.IsDataAvailable = true;
                    result.Result = data;
                }
            }
            else if (!string.IsNullOrEmpty(jsonFallbackFileName))
            {
                if (TryGetJsonFromFallback(jsonFallbackFileName, out var json) &&
                    TryGetDataFromJsonString(json, out T data, jsonSerializerSettings))
                {
                    result.DataResultOrigin = DataResultOrigin.Cache;
                    result.IsDataAvailable = true;
                    result.Result = data;
                }
            }
        }

        private async Task GetDataFromNetwork<T>(
            CachedItem cachedItem, 
            Dictionary<string,string> headers, 
            string url, 
            DataResult<T> result, 
            JsonSerializerSettings jsonSerializerSettings) where T : class
        {


            // A conditional request is sent only when the row has a stored header and the cache
            // actually produced data, so a 304 reply leaves that decoded content in result.
            if  (!string.IsNullOrEmpty(cachedItem?.CacheHeader) && result.Result != null) {
                headers.Add("If-Modified-Since", cachedItem.CacheHeader);
            }
            // Taken before sending, so the next If-Modified-Since asks for changes made since this
            // request started. It is stored with the "R" (RFC 1123) pattern used by HTTP date
            // headers.
            var requestDateTime = DateTime.UtcNow;

            var networkResult = await Network.GetAsync<T>(url, headers: headers, jsonSerializerSettings: jsonSerializerSettings);

            if(networkResult.IsSuccess || networkResult.StatusCode == 304)
            {
                // Only a full response replaces the stored JSON and Result, creating the row on
                // the first fetch. For 304 both stay as read from the cache.
                if (networkResult.StatusCode != 304)
                {
                    cachedItem ??= new CachedItem {Url = url};
                    cachedItem.JsonValue = networkResult.RawResult;
                    result.Result = networkResult.Result;
                }
                
                if (cachedItem != null)
                {
                    cachedItem.CacheHeader = requestDateTime.ToString("R");
                    cachedItem.LastSuccess = requestDateTime;
                }

                // Written for 304 as well, so the new header and LastSuccess persist.
                await _databaseService.InsertOrReplaceAsync(cachedItem);

                result.DataResultOrigin = DataResultOrigin.Network;
                result.IsDataAvailable = true;
                result.IsNetworkSuccess = true;
            }
            else if (result.DataResultOrigin == DataResultOrigin.None)
            {
                result.ErrorMessage = networkResult.ErrorMessage;
            }
        }

        private async Task<DataResult<T>> GetDataFromNetworkOrCacheConcurrentOptimized<T>(
            string url, 
            RetrievalMode retrievalMode, 
            string jsonFallbackFileName = null, 
            JsonSerializerSettings jsonSerializerSettings = null) where T : class
        {
            // Checks only that a row exists, not that its JSON deserializes. The actual read
            // happens again inside GetDataFromNetworkOrCache.
            var hasCache = await _databaseService.GetItemAsync<CachedItem>(url) != null;
            
            //Simply return cache result
            if (retrievalMode == RetrievalMode.CacheOnly || 
                ((retrievalMode == RetrievalMode.CacheFirst) && hasCache))
            {
                // CacheFirst with a row is run as CacheOnly, so it never touches the network and
                // bypasses the dedup bookkeeping.
                return await GetDataFromNetworkOrCache<T>(
                    url, 
                    RetrievalMode.CacheOnly,
                    jsonFallbackFileName,
                    jsonSerializerSettings);
            }

            // Make call only if there is not already an identical ongoing call
            var uniqueTaskIdentifier = $"{url}{retrievalMode}{jsonFallbackFileName}{jsonSerializerSettings == null}";
            // Example key: the countries URL followed by "Default", "Countries.json" and "True"
            // when no custom settings are passed. The same URL with another mode gets a separate
            // key.
            _taskCompletionSources.TryGetValue(uniqueTaskIdentifier, out var foundTaskCompletionSource);
            var taskForIdenticalCall = foundTaskCompletionSource?.Task;

            // Early return in case we got an existing Task for an identical call
            if (taskForIdenticalCall != null && !taskForIdenticalCall.IsCompleted)
            {
                Logging.Log(LogLevel.Debug, $"Waiting for existing Task for {url} to complete...");
                var resultFromExistingTask = await taskForIdenticalCall as DataResult<T>;
                Logging.Log(LogLevel.Debug, $"Returning result from existing Task for {url}");
                return resultFromExistingTask;
            }
            
            // Add a sync point for parallel requests with identical url and parameters
            var addedTaskCompletionSource = new TaskCompletionSource<object>();

            var isRemoved = false;
            // A finished entry from an earlier call is removed before the new source is added. If
            // another caller removes or adds first, this call still runs, just without being
            // shared.
            if (taskForIdenticalCall != null)
            {
                isRemoved = _taskCompletionSources.TryRemove(uniqueTaskIdentifier,
                    out TaskCompletionSource<object> v);
            }

            if (taskForIdenticalCall == null || isRemoved)
            {
                _taskCompletionSources.TryAdd(uniqueTaskIdentifier, addedTaskCompletionSource);
            }

            var result = await GetDataFromNetworkOrCache<T>(
                url, 
                retrievalMode,
                jsonFallbackFileName,
                jsonSerializerSettings);
                
            // Completing the source releases every caller that awaited this key above.
            addedTaskCompletionSource.SetResult(result);
            return result;
        }

        /// <summary>
        /// Uses the given settings or the library defaults. Any exception is logged with the full
        /// JSON text and reported as false, with data left at default.
        /// </summary>
        private bool TryGetDataFromJsonString<T>(string json, out T data, JsonSerializerSettings jsonSerializerSettings = null)
        {
            data = default;
            try
            {
                data = jsonSerializerSettings != null 
                    ? JsonConvert.DeserializeObject<T>(json, jsonSerializerSettings)
                    : JsonConvert.DeserializeObject<T>(json);
                
                return true;
            }
            catch (Exception e)
            {
                Logging.Log(LogLevel.Error, $"Failed deserializing {json}, exception: {e.Message}");
                return false;
            }
        }

        /// <summary>
        /// The resource name is the fixed namespace prefix plus the file name, e.g.
        /// "Countries.json" is looked up as FENVOVEL.Resources.Fallback.Countries.json.
        /// </summary>
        private bool TryGetJsonFromFallback(string jsonFallbackFileName, out string json)
        {
            json = string.Empty;
            var assembly = GetType().Assembly;
            var filePath = "FENVOVEL.Resources.Fallback.";
            var fallbackResource = filePath + jsonFallbackFileName;            
            
            try
            {
                // GetManifestResourceStream returns null for a missing resource, which makes the
                // StreamReader constructor throw; the catch turns that into false.
                using var stream = new StreamReader(assembly.GetManifestResourceStream(fallbackResource));
                json = stream.ReadToEnd();
                return true;
            }
            catch (Exception e)
            {
                Logging.Log(LogLevel.Error,$"Failed loading embedded file {jsonFallbackFileName}, exception: {e.Message}");
                return false;
            }
        }

        /// <summary>
        /// Flags are only ever set to true here, so summaries for countries absent from both tables
        /// keep the values their JSON held. Each table row triggers a linear search of the list.
        /// </summary>
        private async Task<DataResult<List<CountrySummary>>> UpdateDataResultFavoriteStateAsync(DataResult<List<CountrySummary>> countrySummaryDataResult)
        {
            if (countrySummaryDataResult.IsDataAvailable && countrySummaryDataResult.Result.Any())
            {
                var favoriteCountries = await _databaseService.GetItemsAsync<FavoriteCountry>() ?? new List<FavoriteCountry>();
                var notificationEnabledCountries = await _databaseService.GetItemsAsync<NotificationEnabledCountry>() ?? new List<NotificationEnabledCountry>();

                foreach (var favoriteCountry in favoriteCountries)
                {
                    var countrySummaryMatch = countrySummaryDataResult.Result.FirstOrDefault(x => x.Id == favoriteCountry.CountryId);
                    if (countrySummaryMatch != null)
                    {
                        countrySummaryMatch.IsFavorite = true;
                    }
                }

                foreach (var notificationEnabledCountry in notificationEnabledCountries)
                {
                    var countrySummaryMatch = countrySummaryDataResult.Result.FirstOrDefault(x => x.Id == notificationEnabledCountry.CountryId);
                    if (countrySummaryMatch != null)
                    {
                        countrySummaryMatch.IsNotificationsEnabled = true;
                    }
                }
            }

            return countrySummaryDataResult;
        }

        /// <summary>
        /// Both flags are looked up by the country's Id and assigned outright, so they also become
        /// false when the rows are absent.
        /// </summary>
        private async Task<DataResult<Country>> UpdateDataResultFavoriteStateAsync(DataResult<Country> countryDataResult)
        {
            if (countryDataResult.IsDataAvailable)
            {
                var isFavorite = await _databaseService.GetItemAsync<FavoriteCountry>(countryDataResult.Result.Id) != null;
                var isNotificationEnabled = await _databaseService.GetItemAsync<NotificationEnabledCountry>(countryDataResult.Result.Id) != null;
                countryDataResult.Result.IsFavorite = isFavorite;
                countryDataResult.Result.IsNotificationsEnabled = isNotificationEnabled;
            }

            return countryDataResult;
        }
    }
}
