namespace BraroNix.Forms.Models;

/// <summary>
/// A segment of the SegmentedView.
/// </summary>
public interface ISegmentedViewItem
{
    string Title { get; }

    int Index { get; }

    bool IsSelected { get; set; }
}
