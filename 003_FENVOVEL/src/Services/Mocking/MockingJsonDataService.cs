/*
 * Serves every data request of IDataService from JSON files embedded under a fixed resource prefix
 * instead of from any network source. Each public getter ignores its retrieval mode and other
 * arguments and passes a fixed file name to GetDataResultFromFallbackJson, which deserializes that
 * resource and wraps it in an already completed task. The members are virtual, so a subclass can
 * replace single calls and keep the rest.
 */
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils.Json;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FENVOVEL.Services.Mocking
{
    public class MockingJsonDataService : IDataService
    {
        public virtual Task<DataResult<List<CountrySummary>>> GetCountriesAsync(RetrievalMode retrievalMode)
        {
            return GetDataResultFromFallbackJson<List<CountrySummary>>("Countries.json");
        }

        /// <summary>
        /// The id is not used, so every country request returns the same Country.json content.
        /// </summary>
        public virtual Task<DataResult<Country>> GetCountryAsync(int id, RetrievalMode retrievalMode)
        {
            return GetDataResultFromFallbackJson<Country>("Country.json");
        }

        public virtual Task<DataResult<List<CountryLastModified>>> GetCountriesOpenDataLastModifiedAsync(RetrievalMode retrievalMode)
        {
            // The last-modified list and the uri overload of GetMoreAsync both read Empty.json, so
            // their result depends only on what that resource deserializes to.
            return GetDataResultFromFallbackJson<List<CountryLastModified>>("Empty.json");
        }

        public virtual Task<DataResult<List<ContentBlock>>> GetEmergencyInfoAsync(RetrievalMode retrievalMode)
        {
            return GetDataResultFromFallbackJson<List<ContentBlock>>("EmergencyInfo.json");
        }

        public virtual Task<DataResult<List<ContentBlock>>> GetNewsItemsAsync(RetrievalMode retrievalMode)
        {
            return GetDataResultFromFallbackJson<List<ContentBlock>>("NewsItems.json");
        }

        public virtual Task<DataResult<WorldMap>> GetWorldMapAsync(RetrievalMode retrievalMode)
        {
            return GetDataResultFromFallbackJson<WorldMap>("WorldMap.json");
        }

        public virtual Task<DataResult<ConversionData>> GetConversionDataAsync(RetrievalMode retrievalMode)
        {
            return GetDataResultFromFallbackJson<ConversionData>("ConversionData.json");
        }

        public virtual Task<DataResult<More>> GetMoreAsync(RetrievalMode retrievalMode)
        {
            return GetDataResultFromFallbackJson<More>("More.json");
        }

        public virtual Task<DataResult<List<ContentBlock>>> GetMoreAsync(string uri, RetrievalMode retrievalMode)
        {
            return GetDataResultFromFallbackJson<List<ContentBlock>>("Empty.json");
        }

        public virtual Task PreloadAllNetworkDataAsync()
        {
            // There is nothing to preload because every getter reads embedded resources, and the
            // completed task lets callers await without waiting.
            return Task.CompletedTask;
        }

        /// <summary>
        /// The file name is appended to the embedded-resource prefix, e.g. "Country.json" becomes
        /// "FENVOVEL.Resources.Fallback.Country.json".
        /// </summary>
        private Task<DataResult<T>> GetDataResultFromFallbackJson<T>(string fallbackJsonFileName)
        {
            T result = JsonToObjectConverter.GetObjectFromJsonFileName<T>("FENVOVEL.Resources.Fallback." + fallbackJsonFileName);
            // A null from the converter is the only failure signal here. It yields Failure origin
            // and IsDataAvailable false, while any non-null result yields Fallback origin and
            // true.
            bool resultContainsData = result != null;

            return Task.FromResult(new DataResult<T>
            {
                DataResultOrigin = resultContainsData ? DataResultOrigin.Fallback : DataResultOrigin.Failure,
                IsDataAvailable = resultContainsData,
                Result = result
            });
        }
    }
}
