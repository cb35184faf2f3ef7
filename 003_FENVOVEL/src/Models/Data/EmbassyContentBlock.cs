/*
 * ContentBlock that adds a list of embassies and declares its own Content of object, which hides
 * the base Content.
 */
using FENVOVEL.Models.Data.Content;
using System.Collections.Generic;

namespace FENVOVEL.Models.Data
{
    public class EmbassyContentBlock : ContentBlock
    {
        public IList<Embassy> EmbassyContent { get; set; }

        public IList<object> Content { get; set; }

    }
}
