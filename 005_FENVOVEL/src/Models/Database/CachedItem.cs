/*
 * A SQLite cache row keyed by URL, holding the JSON value, a cache header and the last success
 * time.
 */
using SQLite;

namespace FENVOVEL.Models.Database;

public class CachedItem
{
    [PrimaryKey]
    public string Url { get; set; }
    public DateTime LastSuccess { get; set; }
    public string JsonValue { get; set; }
    public string CacheHeader { get; set; }
}
