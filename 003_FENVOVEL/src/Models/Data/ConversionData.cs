using System;
using System.Collections.Generic;

namespace FENVOVEL.Models.Data
{
    /// <summary>
    /// Downloaded conversion tables; LastUpdatedUtc is stored in UTC.
    /// </summary>
    public class ConversionData
    {
        /// <summary>
        /// Gets or sets the last updated UTC.
        /// </summary>
        /// <value>The last updated UTC.</value>
        public DateTime LastUpdatedUtc { get; set; }

        /// <summary>
        /// Gets or sets the currency items.
        /// </summary>
        /// <value>The currency items.</value>
        public IList<ConversionItem> CurrencyItems { get; set; }

        /// <summary>
        /// Gets or sets the volume items.
        /// </summary>
        /// <value>The volume items.</value>
        public IList<ConversionItem> VolumeItems { get; set; }

        /// <summary>
        /// Gets or sets the weight items.
        /// </summary>
        /// <value>The weight items.</value>
        public IList<ConversionItem> WeightItems { get; set; }
    }
}
