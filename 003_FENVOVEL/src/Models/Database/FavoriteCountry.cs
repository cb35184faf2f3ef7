using SQLite;

namespace FENVOVEL.Models.Database
{
    /// <summary>
    /// Presence of a row marks a country as a favourite; the key allows one row per country.
    /// </summary>
    public class FavoriteCountry
    {
        /// <summary>
        /// Gets or sets the identifier of the country.
        /// </summary>
        /// <value>The identifier of the country.</value>
        [PrimaryKey]
        public int CountryId { get; set; }
    }
}
