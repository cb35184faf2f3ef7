using Forms9Patch;

namespace FENVOVEL.Elements
{
    /// <summary>
    /// Derives from the Forms9Patch Label, not the Xamarin.Forms one.
    /// </summary>
    public class HtmlLabel : Label { }
}
