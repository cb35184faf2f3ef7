using FENVOVEL.Models.Localization;
using System.Windows.Input;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Models
{
    /// <summary>
    /// Data for a popup with up to two buttons and an optional prompt; nothing here shows it.
    /// </summary>
    public class Popup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Popup"/> class.
        /// </summary>
        /// <param name="title">The Poup's title.</param>
        /// <param name="body">The Poup's body text.</param>
        /// <param name="leftButtonText">The text of the left popup button.</param>
        /// <param name="rightButtonText">The text of the right popup button.</param>
        /// <param name="leftButtonCommand">The command that will be executed when tapping the left popup button.</param>
        /// <param name="rightButtonCommand">The command that will be executed when tapping the right popup button.</param>
        /// <param name="primaryButton">Specifies the default button of the popup.</param>
        /// <param name="promptText">Text of the add prompt</param>
        /// <param name="hasPrompt">Gets or sets a value indicating whether this instance has a prompt or not.</param>
        public Popup(string title, string body, string leftButtonText, string rightButtonText, ICommand leftButtonCommand,
            ICommand rightButtonCommand, PrimaryButton primaryButton = PrimaryButton.LeftButton, string promptText = "", bool hasPrompt = false)
		{
            // Values are stored as given, with no null checks, so callers must pass the button
            // texts and commands they expect to be used.
            Title = title;
            Body = body;
            LeftButtonText = leftButtonText;
            RightButtonText = rightButtonText;
            LeftButtonCommand = leftButtonCommand;
            RightButtonCommand = rightButtonCommand;
            PrimaryButton = primaryButton;
            PromptText = promptText;
            HasPrompt = hasPrompt;
        }		
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Popup"/> class with only a left button.
        /// </summary>
        /// <param name="title">The Poup's title.</param>
        /// <param name="body">The Poup's body text.</param>
        /// <param name="leftButtonText">The text of the left popup button.</param>
        /// <param name="leftButtonCommand">The command that will be executed when tapping the left popup button.</param>
        public Popup(string title, string body, string leftButtonText,ICommand leftButtonCommand)
            : this(title, body, leftButtonText, null, leftButtonCommand, null)
        {
        }

        /// <summary>
        /// Gets or sets the title of the popup.
        /// </summary>
        /// <value>The title of the popup.</value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the body text of the popup.
        /// </summary>
        /// <value>The body text of the popup.</value>
        public string Body { get; set; }

        /// <summary>
        /// Gets or sets the text of the left popup button.
        /// </summary>
        /// <value>The text of the left popup button.</value>
        public string LeftButtonText { get; set; }

        /// <summary>
        /// Gets or sets the text of the right popup button.
        /// </summary>
        /// <value>The text of the right popup button.</value>
        public string RightButtonText { get; set; }

        /// <summary>
        /// Gets or sets  Specifies the default button of the popup.
        /// </summary>
        public PrimaryButton PrimaryButton { get; set; }

        /// <summary>
        /// Gets or sets the command that will be executed when tapping the left popup button.
        /// </summary>
        /// <value>The command that will be executed when tapping the left popup button.</value>
        public ICommand LeftButtonCommand { get; set; }

        /// <summary>
        /// Gets or sets the command that will be executed when tapping the right popup button.
        /// </summary>
        /// <value>The command that will be executed when tapping the right popup button.</value>
        public ICommand RightButtonCommand { get; set; }


        /// <summary>
        /// Gets or sets the add prompt.
        /// </summary>
        /// <value>The add prompt.</value>
        public string PromptText { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has a prompt or not.
        /// </summary>
        public bool HasPrompt { get; set; }
        
    }

}
