using SQLite;

namespace FENVOVEL.Models.Database
{
    /// <summary>
    /// A row means notifications are on for that country; the key allows one row per country.
    /// </summary>
    public class NotificationEnabledCountry
    {
        /// <summary>
        /// Gets or sets the identifier of the country.
        /// </summary>
        /// <value>The identifier of the country.</value>
        [PrimaryKey]
        public int CountryId { get; set; }
    }
}
