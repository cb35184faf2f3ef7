using FENVOVEL.Models.Enums;

namespace FENVOVEL.Models
{
	/// <summary>
	/// State of a message bar; Show decides visibility, so the text can stay set while hidden.
	/// </summary>
	public class MessageBar
	{
        /// <summary>
        /// Gets or sets the right type of the message.
        /// </summary>
        public WarningLevel Type { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible.
        /// </summary>
        public bool Show { get; set; }

        /// <summary>
        /// Gets or sets the text of the message.
        /// </summary>
        public string Text { get; set; }
    }
}
