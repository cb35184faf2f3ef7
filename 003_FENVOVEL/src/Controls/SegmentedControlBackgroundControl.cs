/*
 * Draws the background of a segmented control on a SkiaSharp canvas: a rounded rectangle split
 * into equal-width segments, thin separators between them, and a shadowed rounded highlight behind
 * the selected segment. Each bindable property setter stores the value and then raises a change
 * notification. OnPropertyChanged turns notifications for the six drawing properties into
 * InvalidateSurface, so the next OnPaintSurface redraws everything from the current property
 * values. Nothing is cached between paints.
 */
using System.Runtime.CompilerServices;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace FENVOVEL.Controls
{
    public class SegmentedControlBackgroundControl : SKCanvasView
    {
        /// <summary>
        /// Fill of the whole rounded background; the other properties follow the same pattern of an
        /// attached bindable property plus a wrapper whose setter skips equal values.
        /// </summary>
        public static readonly BindableProperty BackgroundFillColorProperty = BindableProperty.CreateAttached(nameof(BackgroundFillColor), typeof(Color), typeof(SegmentedControlBackgroundControl), Color.FromHex("#eee"));

        public Color BackgroundFillColor
        {
            get { return (Color)GetValue(BackgroundFillColorProperty); }
            set
            {
                if (BackgroundFillColor == value)
                    return;

                SetValue(BackgroundFillColorProperty, value);
                // The parameterless call lets CallerMemberName supply "BackgroundFillColor", which
                // the override matches to trigger a redraw.
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty SeparatorLineColorProperty = BindableProperty.CreateAttached(nameof(SeparatorLineColor), typeof(Color), typeof(SegmentedControlBackgroundControl), Color.FromHex("#d8d8db"));

        public Color SeparatorLineColor
        {
            get { return (Color)GetValue(SeparatorLineColorProperty); }
            set
            {
                if (SeparatorLineColor == value)
                    return;

                SetValue(SeparatorLineColorProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty SelectedSegmentFillColorProperty = BindableProperty.CreateAttached(nameof(SelectedSegmentFillColor), typeof(Color), typeof(SegmentedControlBackgroundControl), Color.White);

        public Color SelectedSegmentFillColor
        {
            get { return (Color)GetValue(SelectedSegmentFillColorProperty); }
            set
            {
                if (SelectedSegmentFillColor == value)
                    return;

                SetValue(SelectedSegmentFillColorProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Radius in surface pixels, used by the background and, less 4, by the selected-segment
        /// highlight.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.CreateAttached(nameof(CornerRadius), typeof(int), typeof(SegmentedControlBackgroundControl), 20);

        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set
            {
                if (CornerRadius == value)
                    return;

                SetValue(CornerRadiusProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// With the default 0 only the background is painted; segments are equal slices of the
        /// surface width.
        /// </summary>
        public static readonly BindableProperty NumberOfSegmentsProperty = BindableProperty.CreateAttached(nameof(NumberOfSegments), typeof(int), typeof(SegmentedControlBackgroundControl), 0);

        public int NumberOfSegments
        {
            get { return (int)GetValue(NumberOfSegmentsProperty); }
            set
            {
                if (NumberOfSegments == value)
                    return;

                SetValue(NumberOfSegmentsProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Zero-based; the default -1 matches no segment, so no highlight is drawn and every inner
        /// separator shows.
        /// </summary>
        public static readonly BindableProperty SelectedSegmentIndexProperty = BindableProperty.CreateAttached(nameof(SelectedSegmentIndex), typeof(int), typeof(SegmentedControlBackgroundControl), -1);

        public int SelectedSegmentIndex
        {
            get { return (int)GetValue(SelectedSegmentIndexProperty); }
            set
            {
                if (SelectedSegmentIndex == value)
                    return;

                SetValue(SelectedSegmentIndexProperty, value);
                OnPropertyChanged();
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only these names cause a redraw; other notifications pass through to the base
            // unchanged.
            if (propertyName == nameof(BackgroundFillColor) ||
                propertyName == nameof(CornerRadius) ||
                propertyName == nameof(NumberOfSegments) ||
                propertyName == nameof(SeparatorLineColor) ||
                propertyName == nameof(SelectedSegmentFillColor) ||
                propertyName == nameof(SelectedSegmentIndex))
                InvalidateSurface();
        }

        /// <summary>
        /// Coordinates come from e.Info, so all sizes here are surface pixels.
        /// </summary>
        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            // Clearing first keeps the transparent corners outside the rounded rectangle from
            // showing the previous frame.
            e.Surface.Canvas.Clear();

            using (var backgroundFillPaint = new SKPaint { Style = SKPaintStyle.Fill, Color = BackgroundFillColor.ToSKColor() })
            {
                e.Surface.Canvas.DrawRoundRect(new SKRect(0, 0, e.Info.Width, e.Info.Height), CornerRadius, CornerRadius, backgroundFillPaint);
            }

            if (NumberOfSegments > 0)
            {
                var segmentWidth = (float)e.Info.Width / (float)NumberOfSegments;

                // Each pass handles segment i-1: startX is its right edge and startY, despite its
                // name, its left edge. For width 300 and 3 segments, pass 2 covers 100 to 200.
                for (var i = 1; i <= NumberOfSegments; i++)
                {
                    var startX = segmentWidth * i;
                    var startY = startX - segmentWidth;

                    // A separator sits on the boundary after segment i-1, skipping the outer right
                    // edge and any boundary touching the selected segment. With 3 segments and
                    // index 1 selected, neither boundary at 100 nor at 200 is drawn; lines stop 16
                    // px short of top and bottom.
                    if (i < NumberOfSegments && SelectedSegmentIndex != (i - 1) && SelectedSegmentIndex != i)
                    {
                        using (var paint = new SKPaint { Style = SKPaintStyle.Stroke, StrokeWidth = 1, Color = SeparatorLineColor.ToSKColor() })
                        {
                            e.Surface.Canvas.DrawLine(startX, 16, startX, e.Info.Height - 16, paint);
                        }
                    }

                    if (SelectedSegmentIndex == (i - 1))
                    {
                        var shadowDepth = 4;

                        using (var paint = new SKPaint
                        {
                            Style = SKPaintStyle.Fill,
                            Color = SelectedSegmentFillColor.ToSKColor(),
                            ImageFilter = SKImageFilter.CreateDropShadow(0, 0, shadowDepth, shadowDepth, SKColors.Black.WithAlpha(32))
                        })
                        {
                            // The highlight is inset by shadowDepth on every side so its blurred
                            // shadow stays inside the segment; for 100 to 200 it spans 104 to 196.
                            e.Surface.Canvas.DrawRoundRect(new SKRect(startY + shadowDepth, shadowDepth, startX - shadowDepth, e.Info.Height - shadowDepth), CornerRadius - shadowDepth, CornerRadius - shadowDepth, paint);
                        }
                    }
                }
            }
        }
    }
}
