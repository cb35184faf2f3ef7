/*
 * Serves every IDataService call from JSON resources embedded under FENVOVEL.Resources.Fallback
 * instead of the network, ignoring the id and retrieval mode arguments. Each method names one
 * resource file and hands it to a single generic helper, which deserializes it and wraps it in a
 * DataResult. Calls with no sample data read Empty.json. Every method is virtual, so a subclass
 * can replace any single result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using BraroNix.Logging;
using Microsoft.Maui.Networking;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils.Json;

namespace FENVOVEL.Services.Mocking;

public class MockingJsonDataService : IDataService
{
    public virtual Task<DataResult<List<CountrySummary>>> GetCountriesAsync(RetrievalMode retrievalMode) => GetDataResultFromFallbackJson<List<CountrySummary>>("Countries.json");

    public virtual Task<DataResult<Country>> GetCountryAsync(int id, RetrievalMode retrievalMode) => GetDataResultFromFallbackJson<Country>("Country.json");

    /// <summary>
    /// Last-modified data has no sample of its own and reads Empty.json, as does the URI-based
    /// GetMoreAsync overload.
    /// </summary>
    public virtual Task<DataResult<List<CountryLastModified>>> GetCountriesOpenDataLastModifiedAsync(RetrievalMode retrievalMode) => GetDataResultFromFallbackJson<List<CountryLastModified>>("Empty.json");

    public virtual Task<DataResult<List<ContentBlock>>> GetEmergencyInfoAsync(RetrievalMode retrievalMode) => GetDataResultFromFallbackJson<List<ContentBlock>>("EmergencyInfo.json");

    public virtual Task<DataResult<List<ContentBlock>>> GetNewsItemsAsync(RetrievalMode retrievalMode) => GetDataResultFromFallbackJson<List<ContentBlock>>("NewsItems.json");

    public virtual Task<DataResult<WorldMap>> GetWorldMapAsync(RetrievalMode retrievalMode) => GetDataResultFromFallbackJson<WorldMap>("WorldMap.json");

    public virtual Task<DataResult<ConversionData>> GetConversionDataAsync(RetrievalMode retrievalMode) => GetDataResultFromFallbackJson<ConversionData>("ConversionData.json");

    public virtual Task<DataResult<More>> GetMoreAsync(RetrievalMode retrievalMode) => GetDataResultFromFallbackJson<More>("More.json");

    public virtual Task<DataResult<List<ContentBlock>>> GetMoreAsync(string uri, RetrievalMode retrievalMode) => GetDataResultFromFallbackJson<List<ContentBlock>>("Empty.json");

    /// <summary>
    /// No network is used here, so preloading completes at once.
    /// </summary>
    public virtual Task PreloadAllNetworkDataAsync() => Task.CompletedTask;


    /// <summary>
    /// Builds the resource name from the file name, so "Countries.json" becomes
    /// "FENVOVEL.Resources.Fallback.Countries.json". A null result from deserialization gives
    /// origin None and IsDataAvailable false; any other result is reported with origin Cache. The
    /// task is already completed when returned.
    /// </summary>
    private Task<DataResult<T>> GetDataResultFromFallbackJson<T>(string fallbackJsonFileName)
    {
        var path = $"FENVOVEL.Resources.Fallback.{fallbackJsonFileName}";
        var fallbackData = JsonToObjectConverter.GetObjectFromJsonFileName<T>(path);
        var hasFallbackData = fallbackData != null;

        var dataResult = new DataResult<T>
        {
            DataResultOrigin = hasFallbackData ? DataResultOrigin.Cache : DataResultOrigin.None,
            IsDataAvailable = hasFallbackData,
            Result = fallbackData
        };

        return Task.FromResult(dataResult);
    }
}
