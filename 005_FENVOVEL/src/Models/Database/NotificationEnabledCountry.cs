/*
 * A SQLite table of country ids with notifications enabled, keyed by id.
 */
using SQLite;

namespace FENVOVEL.Models.Database;

public class NotificationEnabledCountry
{
    [PrimaryKey]
    public int CountryId { get; set; }
}
