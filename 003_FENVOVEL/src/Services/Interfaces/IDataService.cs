/*
 * Declares data retrieval for countries, news, emergency info, the world map, conversion data and
 * the More section. Each getter takes a RetrievalMode and wraps its payload in a DataResult, while
 * PreloadAllNetworkDataAsync returns no data.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Services.Interfaces
{
    public interface IDataService
    {
        Task<DataResult<List<CountrySummary>>> GetCountriesAsync(RetrievalMode retrievalMode);
        /// <summary>
        /// Yields per-country last-modified entries rather than full country data.
        /// </summary>
        Task<DataResult<List<CountryLastModified>>> GetCountriesOpenDataLastModifiedAsync(RetrievalMode retrievalMode);
        Task<DataResult<Country>> GetCountryAsync(int id, RetrievalMode retrievalMode);
        Task<DataResult<List<ContentBlock>>> GetEmergencyInfoAsync(RetrievalMode retrievalMode);
        Task<DataResult<List<ContentBlock>>> GetNewsItemsAsync(RetrievalMode retrievalMode);
        Task<DataResult<WorldMap>> GetWorldMapAsync(RetrievalMode retrievalMode);
        Task<DataResult<ConversionData>> GetConversionDataAsync(RetrievalMode retrievalMode);
        Task<DataResult<More>> GetMoreAsync(RetrievalMode retrievalMode);
        /// <summary>
        /// This GetMoreAsync overload takes a uri and yields a list of content blocks instead of
        /// the More model.
        /// </summary>
        Task<DataResult<List<ContentBlock>>> GetMoreAsync(string uri, RetrievalMode retrievalMode);
        Task PreloadAllNetworkDataAsync();
    }
}
