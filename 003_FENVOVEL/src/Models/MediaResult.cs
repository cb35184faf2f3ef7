using FENVOVEL.Models.Enums;

namespace FENVOVEL.Models
{
    /// <summary>
    /// Outcome of a media pick; when IsSuccess is false the type and path are left unset.
    /// </summary>
    public class MediaResult
    {
        /// <summary>
        /// Gets or sets a value indicating whether the selection was able to take place
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Gets or sets the type of the media selection result
        /// </summary>
        public FileType FileType { get; set; }

        /// <summary>
        /// Gets or sets the path of the new file in the app's temporary data directory
        /// </summary>
        public string FilePath { get; set; }
    }
}
