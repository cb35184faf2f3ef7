/*
 * Holds a help subject and its text as two settable strings.
 */
namespace FENVOVEL.Models
{
    public class HelpItem
    {
        public string Subject { get; set; }

        public string Text { get; set; }
    }
}
