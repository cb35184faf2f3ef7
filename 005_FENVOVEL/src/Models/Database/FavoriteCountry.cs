/*
 * A SQLite table of favorite country ids, with one row per id as the primary key.
 */
using SQLite;

namespace FENVOVEL.Models.Database;

public class FavoriteCountry
{
    [PrimaryKey]
    public int CountryId { get; set; }
}
