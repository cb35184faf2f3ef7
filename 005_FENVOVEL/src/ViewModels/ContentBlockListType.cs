namespace FENVOVEL.ViewModels
{
    /// <summary>
    /// Specifies which subset of content blocks to display.
    /// </summary>
    public enum ContentBlockListType
    {
        /// <summary>
        /// Values are set explicitly, so reordering members does not change the stored numbers.
        /// </summary>
        Default = 0,
        Emergency = 1,
        Buza = 2,
        Douane = 3
    }
}
