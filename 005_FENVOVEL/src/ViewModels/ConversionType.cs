namespace FENVOVEL.ViewModels
{
    /// <summary>
    /// Identifies the kind of value handled by a unit conversion.
    /// </summary>
    public enum ConversionType
    {
        /// <summary>
        /// Members are numbered implicitly from zero, so inserting one shifts later values.
        /// </summary>
        Currency,
        Volume,
        Weight
    }
}
