/*
 * Android half of the segmented view handler. It builds a Material toggle group, fills it with one
 * button per segment and pushes the selected index, accent colour and the two font styles from the
 * cross-platform view into it. Segment and accent colour changes go through RefreshSegments, which
 * rebuilds every button. A user tap comes back through the group's SelectionChanged event, which
 * writes SelectedSegmentIndex and refreshes each segment's IsSelected flag. The two FontStyle
 * fields keep the latest styles, so rebuilding the buttons can reapply the fonts.
 */
using BraroNix.Forms.Platforms.Android.Controls;
using BraroNix.Forms.Views;
using BraroNix.Forms.Views.Common;
using Google.Android.Material.Button;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Handlers;

namespace BraroNix.Forms.Handlers;

public partial class SegmentedViewHandler
{
    /// <summary>
    /// Null until FontManager is first read.
    /// </summary>
    private Microsoft.Maui.IFontManager _fontManager;
    /// <summary>
    /// Default-constructed so that MapAccentColor and SetFontStyleState have a style to apply
    /// before the font style mappers replace these fields.
    /// </summary>
    private FontStyle _fontStyleNormalState = new FontStyle();
    private FontStyle _fontStyleSelectedState = new FontStyle();

    /// <summary>
    /// Resolved on first access and cached afterwards. If MauiContext or its services are null,
    /// this returns null and tries again on the next access.
    /// </summary>
    protected Microsoft.Maui.IFontManager FontManager => _fontManager ??
                                                         (_fontManager =
                                                          MauiContext
                                                             ?.Services
                                                             ?.GetRequiredService<Microsoft.Maui.IFontManager>());

    protected override MauiButtonToggleGroup CreatePlatformView()
    {
        return new MauiButtonToggleGroup();
    }

    protected override void ConnectHandler(MauiButtonToggleGroup platformView)
    {
        base.ConnectHandler(platformView);

        // Carries user taps back to the virtual view. DisconnectHandler removes this same
        // subscription.
        platformView.SelectionChanged += OnPlatformViewSelectionChanged;
    }

    protected override void DisconnectHandler(MauiButtonToggleGroup platformView)
    {
        platformView.SelectionChanged -= OnPlatformViewSelectionChanged;

        base.DisconnectHandler(platformView);
    }

    private static void MapSelectedSegmentIndex(SegmentedViewHandler handler, SegmentedView segmentedView)
    {
        // CheckByIndex ignores an index with no matching button, such as the default -1. The
        // IsSelected flags are still recomputed in that case.
        handler.PlatformView.CheckByIndex(segmentedView.SelectedSegmentIndex);
        segmentedView.SyncSelectedSegmentWithSelectedIndex();
    }

    /// <summary>
    /// The map segments
    /// </summary>
    /// <param name="handler">The handler.</param>
    /// <param name="segmentedView">The segmented view.</param>
    private static void MapSegments(SegmentedViewHandler handler, SegmentedView segmentedView)
    {
        handler.RefreshSegments();
    }
    /// <summary>
    /// The map accent color
    /// </summary>
    /// <param name="handler">The handler.</param>
    /// <param name="segmentedView">The segmented view.</param>
    private static void MapAccentColor(SegmentedViewHandler handler, SegmentedView segmentedView)
    {
        // Colours are only applied inside RefreshSegments, so an accent change rebuilds the
        // buttons. The fonts of both states are then pushed again onto the new buttons.
        handler.RefreshSegments();
        SetFontStyleState(handler, segmentedView, handler._fontStyleNormalState, false);
        SetFontStyleState(handler, segmentedView, handler._fontStyleSelectedState, true);
    }
    /// <summary>
    /// The refresh segments
    /// </summary>
    protected void RefreshSegments()
    {
        // The mapper can run before a platform view exists or while no segments are set.
        if (PlatformView == null || VirtualView == null || VirtualView.Segments == null)
        {
            return;
        }

        PlatformView.RemoveAllViews();

        foreach (var segment in VirtualView.Segments)
        {
            // Each segment's Index is used as the button Tag and as its child position. Indices
            // must therefore come in an order where each is no greater than the number of buttons
            // already added, for example 0, 1, 2.
            PlatformView.AddButton(segment.Title, segment.Index);
        }

        PlatformView.SetSelectedButtonColors(VirtualView.AccentColor);
        // Must follow the adds, because CheckByIndex only rebuilds the id map when it is empty and
        // would otherwise keep ids of removed buttons.
        PlatformView.IndexButtonIds();
        // Checking a button raises the group's check callback, which can fire SelectionChanged
        // back into this handler.
        PlatformView.CheckByIndex(VirtualView.SelectedSegmentIndex);
        VirtualView.SyncSelectedSegmentWithSelectedIndex();
    }
    /// <summary>
    /// The set font style normal state
    /// </summary>
    /// <param name="handler">The handler.</param>
    /// <param name="virtualView">The virtual view.</param>
    /// <param name="fontStyle">The font style.</param>
    /// <param name="isSelectedState">if set to <c>true</c> [is selected state].</param>
    protected static void SetFontStyleState(SegmentedViewHandler handler, SegmentedView virtualView, FontStyle fontStyle, bool isSelectedState)
    {
        if (handler.FontManager == null)
        {
            return;
        }

        var fontSize = fontStyle.FontSize;
        // A size of 0 or less, such as FontStyle's default of 0, falls back to the font manager's
        // DefaultFontSize.
        if (fontSize <= 0)
        {
            fontSize = handler.FontManager?.DefaultFontSize ?? 0;
        }

        // Weight is fixed at medium and slant at default, whatever the style holds. Only family,
        // size and auto-scaling come from the style.
        var font = Microsoft.Maui.Font.OfSize(
            fontStyle.FontFamily,
            fontSize,
            FontWeight.Medium,
            FontSlant.Default,
            fontStyle.FontAutoScalingEnabled);

        // Stores the font for this state and reapplies it to every existing button.
        handler.PlatformView.UpdateButtonStateFont(font, handler.FontManager, isSelectedState);
    }

    private void OnPlatformViewSelectionChanged(MaterialButtonToggleGroup sender, int selectedIndexId)
    {
        // The value is the segment index taken from the button Tag, or -1 when the view id is not
        // in the group's map.
        VirtualView.SelectedSegmentIndex = selectedIndexId;
        VirtualView.SyncSelectedSegmentWithSelectedIndex();
    }
}
