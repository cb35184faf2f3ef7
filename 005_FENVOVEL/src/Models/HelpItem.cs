/*
 * A help entry holding a subject and its text.
 */
namespace FENVOVEL.Models;
public class HelpItem
{
    public string Subject { get; set; }
    public string Text { get; set; }
}
