using BraroNix.Forms.Models;
using BraroNix.Forms.Views.Common;

namespace BraroNix.Forms.Views
{
    /// <summary>
    ///     The Segmented View is an element that prompts users to choose either
    ///     exactly one option in a set.
    /// </summary>
    public class SegmentedView : ContentView
    {
        /// <summary>
        ///     Bindable property for the selected segment index.
        /// </summary>
        public static readonly BindableProperty SelectedSegmentIndexProperty =
            BindableProperty.CreateAttached(nameof(SelectedSegmentIndex), typeof(int), typeof(SegmentedView), -1,
                BindingMode.TwoWay);

        /// <summary>
        ///     Bindable property to update the segments of the toggle button group programmatically.
        ///     List of segments of type 'IList<SegmentedViewItem>'.
        /// </summary>
        public static readonly BindableProperty SegmentsProperty =
            BindableProperty.CreateAttached(nameof(Segments), typeof(IList<ISegmentedViewItem>),
                typeof(SegmentedView), null);

        /// <summary>
        ///     Bindable property for changing the font style of the normal state segments.
        /// </summary>
        public static readonly BindableProperty FontStyleNormalStateProperty = BindableProperty.CreateAttached(
            nameof(FontStyleNormalState),
            typeof(FontStyle),
            typeof(SegmentedView), new FontStyle());

        /// <summary>
        ///     Bindable property for changing the font style of the selected state segment.
        /// </summary>
        public static readonly BindableProperty FontStyleSelectedStateProperty = BindableProperty.CreateAttached(
            nameof(FontStyleSelectedState),
            typeof(FontStyle),
            typeof(SegmentedView), new FontStyle());

        /// <summary>
        ///     Bindable property for changing the accent color of the selected state segment.
        /// </summary>
        public static readonly BindableProperty AccentColorProperty =
            BindableProperty.CreateAttached(nameof(AccentColor), typeof(Color), typeof(SegmentedView),
                Color.FromArgb("AA007BC7"));

        /// <summary>
        ///     Gets or sets the Selected Segment Index property of a <see cref="SegmentedView" />
        /// </summary>
        /// <remarks>Returns -1 if no segment is selected. </remarks>
        public int SelectedSegmentIndex
        {
            // The default is -1, which means no segment is selected until the platform or a
            // binding sets a value.
            get => (int)GetValue(SelectedSegmentIndexProperty);
            set => SetValue(SelectedSegmentIndexProperty, value);
        }

        /// <summary>
        ///     Gets or sets the Segments of a <see cref="SegmentedView" />
        /// </summary>
        public IList<ISegmentedViewItem> Segments
        {
            // The property's value is cast to IList, so any list assigned through SetValue must
            // implement IList<ISegmentedViewItem>.
            get => (IList<ISegmentedViewItem>)GetValue(SegmentsProperty);
            set => SetValue(SegmentsProperty, value);
        }

        /// <summary>
        ///     Gets font style for the normal state segments.
        /// </summary>
        public FontStyle FontStyleNormalState
        {
            get => (FontStyle)GetValue(FontStyleNormalStateProperty);
            set => SetValue(FontStyleNormalStateProperty, value);
        }

        /// <summary>
        ///     Gets font style for the selected state segment
        /// </summary>
        public FontStyle FontStyleSelectedState
        {
            get => (FontStyle)GetValue(FontStyleSelectedStateProperty);
            set => SetValue(FontStyleSelectedStateProperty, value);
        }

        /// <summary>
        ///     Gets accent color for the selected state segment.
        /// </summary>
        public Color AccentColor
        {
            get => (Color)GetValue(AccentColorProperty);
            set => SetValue(AccentColorProperty, value);
        }

        /// <summary>
        /// Marks each segment as selected exactly when its Index equals SelectedSegmentIndex, so
        /// segments match by Index value, not by list position. With index -1, every segment ends
        /// up unselected.
        /// </summary>
        public void SyncSelectedSegmentWithSelectedIndex()
        {
            // A view with no segments assigned has nothing to sync, so this returns quietly
            // instead of throwing.
            if (Segments == null)
            {
                return;
            }

            foreach (var segment in Segments)
            {
                // Duplicate Index values would mark several segments as selected together. An
                // index that no segment carries leaves them all unselected.
                segment.IsSelected = segment.Index == SelectedSegmentIndex;
            }
        }
    }
}
