/*
 * Holds single ContentBlock instances for about, contact and border-control content, plus lists of
 * blocks for about-the-app and help content.
 */
using FENVOVEL.Models.Data.Content;
using System.Collections.Generic;

namespace FENVOVEL.Models.Data
{
    public class More
    {
        public ContentBlock AboutBzContent { get; set; }
        
        public ContentBlock AboutDouaneContent { get; set; }

        public ContentBlock ContactBzContent { get; set; }

        public ContentBlock ContactDouaneContent { get; set; }

        public ContentBlock DouaneBorderControlContent { get; set; }

        public IList<ContentBlock> AboutAppContent { get; set; }
        
        public IList<ContentBlock> HelpContent { get; set; }
        
    }
}
