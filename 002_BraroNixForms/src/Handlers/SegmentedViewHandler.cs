#if ANDROID
using BraroNix.Forms.Platforms.Android.Controls;
#else
using MauiButtonToggleGroup = System.Object;
#endif

using System.Diagnostics.CodeAnalysis;
using BraroNix.Forms.Views;
using BraroNix.Forms.Views.Common;
using Microsoft.Maui.Handlers;

namespace BraroNix.Forms.Handlers;

/// <summary>
/// The segmented view handler
/// </summary>
/// <seealso cref="Microsoft.Maui.Handlers.ViewHandler{BraroNix.Forms.Views.SegmentedView, BraroNix.Forms.Platforms.Android.Controls.MauiButtonToggleGroup}" />
public partial class SegmentedViewHandler : ViewHandler<SegmentedView, MauiButtonToggleGroup>
{
    /// <summary>
    /// The mapper
    /// </summary>
    private static readonly PropertyMapper<SegmentedView, SegmentedViewHandler>
        Mapper = new PropertyMapper<SegmentedView, SegmentedViewHandler>(ViewHandler.ViewMapper)
        {
            [nameof(SegmentedView.SelectedSegmentIndex)] = MapSelectedSegmentIndex,
            [nameof(SegmentedView.Segments)] = MapSegments,
            [nameof(SegmentedView.FontStyleNormalState)] = MapFontStyleNormalState,
            [nameof(SegmentedView.FontStyleSelectedState)] = MapFontStyleSelectedState,
            [nameof(SegmentedView.AccentColor)] = MapAccentColor,
        };

    /// <summary>
    /// Initializes a new instance of the <see cref="SegmentedViewHandler"/> class.
    /// </summary>
    public SegmentedViewHandler()
        : base(Mapper, ViewHandler.ViewCommandMapper)
    {
    }

    /// <summary>
    /// The map font style normal state
    /// </summary>
    /// <param name="handler">The handler.</param>
    /// <param name="virtualView">The virtual view.</param>
    private static void MapFontStyleNormalState(SegmentedViewHandler handler, SegmentedView virtualView)
    {
        if (handler._fontStyleNormalState != virtualView.FontStyleNormalState)
        {
            handler._fontStyleNormalState.FontStyleChanged -= handler.OnFontStyleNormalStateChanged;
        }
        handler._fontStyleNormalState = virtualView.FontStyleNormalState;
        handler._fontStyleNormalState.FontStyleChanged -= handler.OnFontStyleNormalStateChanged;
        handler._fontStyleNormalState.FontStyleChanged += handler.OnFontStyleNormalStateChanged;

        SetFontStyleState(handler, virtualView, handler._fontStyleNormalState, false);
    }
    /// <summary>
    /// The map font style selected state
    /// </summary>
    /// <param name="handler">The handler.</param>
    /// <param name="virtualView">The virtual view.</param>
    private static void MapFontStyleSelectedState(SegmentedViewHandler handler, SegmentedView virtualView)
    {
        if (handler._fontStyleSelectedState != virtualView.FontStyleSelectedState)
        {
            handler._fontStyleSelectedState.FontStyleChanged -= handler.OnFontStyleSelectedStateChanged;
        }

        handler._fontStyleSelectedState = virtualView.FontStyleSelectedState;
        handler._fontStyleSelectedState.FontStyleChanged -= handler.OnFontStyleSelectedStateChanged;
        handler._fontStyleSelectedState.FontStyleChanged += handler.OnFontStyleSelectedStateChanged;

        SetFontStyleState(handler, virtualView, handler._fontStyleSelectedState, true);
    }

    private void OnFontStyleNormalStateChanged(object? sender, EventArgs e)
    {
        SetFontStyleState(this, VirtualView, _fontStyleNormalState, false);
    }

    private void OnFontStyleSelectedStateChanged(object? sender, EventArgs e)
    {
        SetFontStyleState(this, VirtualView, _fontStyleSelectedState, true);
    }
}
