/*
 * Describes a popup with a title, a body, up to two buttons with their texts and commands, which
 * button is primary, and an optional prompt.
 */
using System.Windows.Input;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Models;

public class Popup
{
    /// <summary>
    /// By default the left button is primary, there is no prompt and the prompt text is empty.
    /// </summary>
    public Popup(string title, string body, string leftButtonText, string rightButtonText, ICommand leftButtonCommand, ICommand rightButtonCommand, PrimaryButton primaryButton = PrimaryButton.LeftButton, string promptText = "", bool hasPrompt = false)
    {
        Title = title;
        Body = body;
        LeftButtonText = leftButtonText;
        RightButtonText = rightButtonText;
        LeftButtonCommand = leftButtonCommand;
        RightButtonCommand =    rightButtonCommand;
        PrimaryButton = primaryButton;
        PromptText = promptText;
        HasPrompt = hasPrompt;
    }
    
    /// <summary>
    /// The one-button form: the right text and command are null, and the other options keep their
    /// defaults, so the left button stays primary.
    /// </summary>
    public Popup(string title, string body, string leftButtonText, ICommand leftButtonCommand)
        : this(title, body, leftButtonText, null, leftButtonCommand, null)
    {
    }

    public string Title { get; set; }
    public string Body { get; set; }
    public string LeftButtonText { get; set; }
    public string RightButtonText { get; set; }
    public PrimaryButton PrimaryButton { get; set; }
    public ICommand LeftButtonCommand { get; set; }
    public ICommand RightButtonCommand { get; set; }
    public string PromptText { get; set; }
    public bool HasPrompt { get; set; }
}
