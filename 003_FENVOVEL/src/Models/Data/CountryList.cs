using System.Collections.Generic;

namespace FENVOVEL.Models.Data
{
    /// <summary>
    /// Wrapper for a list of countries; the list may be null.
    /// </summary>
    public class CountryList
    {
        /// <summary>
        /// Gets or sets the countries.
        /// </summary>
        /// <value>The countries.</value>
        public List<Country> Countries { get; set; }
    }
}
