namespace FENVOVEL.Utils.Attributes
{
    /// <summary>
    /// Used to prevent the to be decorated class from being removed by the XCode linker (trimming)
    /// </summary>
    public sealed class PreserveAttribute : Attribute
    {
        /// <summary>
        /// AllMembers asks the trimmer to keep every member of the decorated type, not only the
        /// type.
        /// </summary>
        public bool AllMembers { get; set; }

        public bool Conditional { get; set; }

        public PreserveAttribute()
        {
        }
    }
}
