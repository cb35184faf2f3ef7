/*
 * A content block that adds embassies; its object-typed Content hides the inherited Content list.
 */
using FENVOVEL.Models.Data.Content;

namespace FENVOVEL.Models.Data;

public class EmbassyContentBlock : ContentBlock
{
    public IList<Embassy> EmbassyContent { get; set; }

    public IList<object> Content { get; set; }
}
