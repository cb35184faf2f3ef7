using System;

namespace FENVOVEL.Models.Data
{
    /// <summary>
    /// Per-country modified time; null means no time is known.
    /// </summary>
    public class CountryLastModified
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the open data last modified date time UTC.
        /// </summary>
        /// <value>The open data last modified date time UTC.</value>
        public DateTime? OpenDataLastModifiedDateTimeUtc { get; set; }
    }
}
