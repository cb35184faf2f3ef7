namespace BraroNix.Forms.Models;

/// <summary>
/// Model class for segments to use as input in the SegmentedView.
/// </summary>
/// <param name="title">The text to set on the segmented view element.</param>
/// <param name="indexNumber">
/// The number index of the segment element, starting with 0 as the first segment,
/// representing the order of the segments in the SegmentedView.
/// </param>
public class SegmentedViewItem(string title, int indexNumber) : ISegmentedViewItem
{
    /// <summary>
    /// Gets the title of the segmented view element.
    /// </summary>
    public virtual string Title { get; } = title;
    /// <summary>
    /// Gets the index number of the segment element,
    /// representing the order of the segments in the SegmentedView.
    /// </summary>
    public virtual int Index { get; } = indexNumber;

    /// <summary>
    /// Gets or sets the a value indicating if the segmented view element is currently selected.
    /// True if the element is selected.
    /// </summary>
    public virtual bool IsSelected { get; set; }
}
