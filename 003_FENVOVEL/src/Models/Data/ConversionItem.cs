namespace FENVOVEL.Models.Data
{
    /// <summary>
    /// One currency or unit with the factor used when converting; decimal avoids binary rounding of
    /// the factors.
    /// </summary>
    public class ConversionItem
    {
        /// <summary>
        /// Gets or sets the abbreviation.
        /// </summary>
        /// <value>The abbreviation.</value>
        public string Abbreviation { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the factor.
        /// </summary>
        /// <value>The factor.</value>
        public decimal Factor { get; set; }
    }
}
