/*
 * Declares country operations keyed either by a CountrySummary or by an integer id: favorites,
 * per-country notifications, bulk notification changes and navigation to a country or its travel
 * advice.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FENVOVEL.Models.Data;

namespace FENVOVEL.Services.Interfaces
{
    public interface ICountriesService
    {
        Task AddAllNotificationsAsync();
        Task RemoveAllNotificationsAsync();
        Task AddFavoritesAsync(IList<CountrySummary> countrySummaries);
        Task ToggleFavoriteAsync(CountrySummary countrySummary);
        /// <summary>
        /// Unlike ToggleFavoriteAsync, this toggle returns a bool result.
        /// </summary>
        Task<bool> ToggleNotificationsAsync(CountrySummary countrySummary);
        Task NavigateToCountryAsync(int countryId);
        Task NavigateToCountryTravelAdviceAsync(int countryId);
        Task ConvertToNotificationEnabledCountryAsync();
        Task DisableNotificationsWhenNoPermissionGranted();
    }
}
