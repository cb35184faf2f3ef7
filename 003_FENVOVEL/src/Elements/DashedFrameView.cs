using Microsoft.Maui.Controls;

namespace FENVOVEL.Elements
{
    /// <summary>
    /// A frame with a dashed border.
    /// </summary>
	public class DashedFrameView : Frame { }
}
