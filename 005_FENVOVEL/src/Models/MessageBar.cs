/*
 * Message bar state: a warning level, a visibility flag and the text.
 */
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Models;

public class MessageBar
{
    public WarningLevel Type { get; set; }
    public bool Show { get; set; }
    public string Text { get; set; }
}
