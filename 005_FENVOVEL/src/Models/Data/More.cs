/*
 * Groups the content of the extra sections: single blocks for about, contact and border-control
 * information, plus lists of about-app and help blocks.
 */
using FENVOVEL.Models.Data.Content;

namespace FENVOVEL.Models.Data;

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
