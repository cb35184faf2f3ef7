/*
 * Declares the world map index path, an availability check, and fetching the latest map for a
 * given WorldMap.
 */
using System.Threading.Tasks;
using FENVOVEL.Models.Data;

namespace FENVOVEL.Services.Interfaces
{
    public interface IWorldMapService
    {
        string WorldMapHtmlIndexPath { get; }
        Task<bool> IsWorldMapAvailableAsync();
        Task<bool> GetLatestWorldMapAsync(WorldMap worldMap);
    }
}
