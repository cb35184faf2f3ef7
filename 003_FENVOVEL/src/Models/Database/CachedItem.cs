using System;
using SQLite;

namespace FENVOVEL.Models.Database
{
    /// <summary>
    /// Cached response for one URL; the URL is the primary key, so each URL keeps a single row.
    /// </summary>
    public class CachedItem
    {
        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>The URL.</value>
        [PrimaryKey]
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets the last success.
        /// </summary>
        /// <value>The last success.</value>
        public DateTime LastSuccess { get; set; }

        /// <summary>
        /// Gets or sets the json value.
        /// </summary>
        /// <value>The json value.</value>
        public string JsonValue { get; set; }

        /// <summary>
        /// Gets or sets the cache header.
        /// </summary>
        /// <value>The cache header.</value>
        public string CacheHeader { get; set; }
    }
}
