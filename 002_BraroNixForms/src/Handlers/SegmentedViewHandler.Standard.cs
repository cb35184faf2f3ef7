#if !ANDROID
using BraroNix.Forms.Views;
using BraroNix.Forms.Views.Common;

namespace BraroNix.Forms.Handlers;

/// <summary>
/// The segmented view handler where no native toggle group exists: the selection stays on the
/// virtual view, and there is nothing native to restyle.
/// </summary>
public partial class SegmentedViewHandler
{
    private FontStyle _fontStyleNormalState = new FontStyle();
    private FontStyle _fontStyleSelectedState = new FontStyle();

    protected override object CreatePlatformView() => new object();

    private static void MapSelectedSegmentIndex(SegmentedViewHandler handler, SegmentedView segmentedView) => segmentedView.SyncSelectedSegmentWithSelectedIndex();

    private static void MapSegments(SegmentedViewHandler handler, SegmentedView segmentedView)
    {
    }

    private static void MapAccentColor(SegmentedViewHandler handler, SegmentedView segmentedView)
    {
    }

    protected static void SetFontStyleState(SegmentedViewHandler handler, SegmentedView virtualView, FontStyle fontStyle, bool isSelectedState)
    {
    }
}
#endif
