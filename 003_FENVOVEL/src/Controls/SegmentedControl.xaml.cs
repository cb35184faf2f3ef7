using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using FENVOVEL.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
    /// <summary>
    /// This class provides the display of the iOS UI Segmented Control replacement on Android.
    /// We don't need this control on iOS or on iOS 13+ since FENVOVEL uses tabs which are native and a UISegmentedControl
    /// which is also native.
    /// Although this control functions as a typical control would, there are some good patterns to note:
    /// 1) The usual bindable properties are defined.
    /// 2) Many properties which are the result of calculations are calculated in the OnPropertyChanged method so
    /// that the bindable properties can be simple. This approach eliminates the need for users to use PropertyChanged
    /// in their main classes to update bindings such as NumberOfSegments and SegmentViewModels.
    /// </summary>
    public partial class SegmentedControl
    {
        #region Fields
        private ICommand _changeSelectedSegmentIndexCommand;
        private IList<SegmentedControlSegmentViewModel> _segmentViewModels;
        #endregion Fields

        #region Constructors
        public SegmentedControl()
        {
            // The command is created before InitializeComponent so that the Command binding in the
            // template finds it on first evaluation.
            ChangeSelectedSegmentIndexCommand = new Command<object>(ChangeSelectedSegmentIndex);
            _segmentViewModels = new List<SegmentedControlSegmentViewModel>();
            InitializeComponent();
            // The binding context is set on Content, not on the ContentView, so a binding context
            // supplied by the page still flows to this control's own bindable properties from
            // outside.
            Content.BindingContext = this;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// This command is used when the user taps on one of the buttons.
        /// </summary>
        public ICommand ChangeSelectedSegmentIndexCommand
        {
            get => _changeSelectedSegmentIndexCommand;
            private set
            {
                if (Equals(_changeSelectedSegmentIndexCommand, value))
                {
                    return;
                }

                _changeSelectedSegmentIndexCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Returns the number of segments which is based on the number of strings there are in the Segments list
        /// that has been set via the Segments BindableProperty.
        /// </summary>
        public int NumberOfSegments => Segments == null ? 1 : Segments.Count;

        /// <summary>
        /// Returns the segment view models - an object which contains all of the data needed to render a button.
        /// This is bound to an ItemsSource on the background element of the control.
        /// </summary>
        public IList<SegmentedControlSegmentViewModel> SegmentViewModels
        {
            get => _segmentViewModels;
            private set
            {
                if (Equals(SegmentViewModels, value))
                {
                    return;
                }

                _segmentViewModels = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Helper property for the View's XAML to determine if this control should be rendered.
        /// </summary>
        [SuppressMessage("Style", "RCS1022:Avoid code that looks like an expression and does nothing.", Justification = "<Pending>")]
        public bool UseCustomSegmentedControl => DeviceInfo.Platform != DevicePlatform.iOS || DeviceInfo.Version.Major < 13;
        #endregion Properties

        #region Bindable Properties

        /// <summary>
        /// The Segments to display; this is a list of strings and will determine how many items are contained
        /// in the Control.  This property is required to be set.
        /// </summary>
#pragma warning disable CA2211 // Non-constant fields should not be visible
        public static readonly BindableProperty SegmentsProperty = BindableProperty.CreateAttached(
            nameof(Segments), typeof(IList<string>), typeof(SegmentedControl), null, BindingMode.OneWay);
#pragma warning restore CA2211 // Non-constant fields should not be visible

        /// <summary>
        /// The Segments to display; this is a list of strings and will determine how many items are contained
        /// in the Control.  This property is required to be set.
        /// </summary>
        /// <value>The segments.</value>
        public IList<string> Segments
        {
            get => (IList<string>)GetValue(SegmentsProperty);
            set
            {
                if (Equals(Segments, value))
                {
                    return;
                }

                SetValue(SegmentsProperty, value);
                // NumberOfSegments is raised here and again from OnPropertyChanged, so a change
                // made through the setter notifies it twice; this does no harm.
                OnPropertyChanged(nameof(NumberOfSegments));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The selected index.  This property needs to be set for items to render correctly.
        /// Segments are 0 based.
        /// </summary>
#pragma warning disable CA2211 // Non-constant fields should not be visible
        public static readonly BindableProperty SelectedSegmentIndexProperty = BindableProperty.CreateAttached(
            nameof(SelectedSegmentIndex), typeof(int), typeof(SegmentedControl), -1, BindingMode.TwoWay);
#pragma warning restore CA2211 // Non-constant fields should not be visible

        /// <summary>
        /// The selected index.  This property needs to be set for items to render correctly.
        /// Segments are 0 based.
        /// </summary>
        /// <value>The index of the selected segment.</value>
        public int SelectedSegmentIndex
        {
            get => (int)GetValue(SelectedSegmentIndexProperty);
            set
            {
                if (Equals(SelectedSegmentIndex, value))
                {
                    return;
                }

                SetValue(SelectedSegmentIndexProperty, value);
                OnPropertyChanged();
            }
        }
        #endregion Bindable Properties

        #region Overrides
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (propertyName == nameof(Segments))
            {
                // NumberOfSegments is computed from Segments, so bindings to it must be refreshed
                // whenever Segments changes, including changes made through a binding rather than
                // the CLR setter.
                OnPropertyChanged(nameof(NumberOfSegments));

                var models = new List<SegmentedControlSegmentViewModel>();
                if (Segments != null && Segments.Count > 0)
                {
                    for (var i = 0; i < Segments.Count(); i++)
                    {
                        var segment = Segments[i];
                        // Selection is read once here and is correct only if SelectedSegmentIndex
                        // was set before Segments. AccessibilityNameText is only built in the
                        // SelectedSegmentIndex branch, so freshly built models keep a null
                        // accessibility name until the index changes again.
                        var isSelected = i == SelectedSegmentIndex;
                        models.Add(new SegmentedControlSegmentViewModel(segment, i, isSelected));
                    }
                }

                // A new list is always assigned, so the BindableLayout rebuilds every button
                // whenever Segments changes. A null or empty Segments gives an empty list, never
                // null, so the foreach below is safe.
                SegmentViewModels = models;
            }

            // Handle changing the selection and determine which items as selected
            if (propertyName == nameof(SelectedSegmentIndex))
            {
                // This foreach forces a full recalculation of the entire collection which makes sure that
                // only the model with the matching index is selected.
                foreach (var vm in SegmentViewModels)
                {
                    // A plain comparison, so any SelectedSegmentIndex outside 0..Count-1,
                    // including the default -1, leaves every segment unselected.
                    vm.IsSelected = vm.Index == SelectedSegmentIndex;
                    // Only the selected segment gets the prefix; for the others it is empty, so
                    // their text starts with a space. The number is 1-based: Index 1 of 3 segments
                    // reads "... 2, 2 ... 3".
                    var selectedText = vm.IsSelected ? Translations.Segmented_Control_Selected : string.Empty;
                    vm.AccessibilityNameText =
                        $"{selectedText} {Translations.Segmented_Control_Segment} {vm.Index + 1}, {vm.Index + 1} {Translations.Segmented_Control_Of} {NumberOfSegments}";
                }
            }
            // The base call must come last so that observers see models that are already rebuilt
            // and reselected.
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Event handler for the command to change the selected segment index
        /// </summary>
        private void ChangeSelectedSegmentIndex(object parameter)
        {
            // CommandParameter is bound to Index, an int, so it arrives boxed; any other type is
            // ignored. Tapping the segment that is already selected does nothing.
            if (parameter is int number && number != SelectedSegmentIndex)
            {
                // Setting the value pushes it back to the consumer through the TwoWay binding and
                // triggers reselection in OnPropertyChanged.
                SelectedSegmentIndex = number;
            }
        }
        #endregion Overrides
    }
    /// <summary>
    /// Holds the display state of one button. Title and Index are fixed after construction, while
    /// IsSelected and AccessibilityNameText are rewritten by the owning control.
    /// </summary>
    public class SegmentedControlSegmentViewModel : BindableObject
    {
        #region Fields
        private string _title;
        private int _index;
        private bool _isSelected;
        private string _accessibilityNameText;
        #endregion Fields

        #region Constructors
        public SegmentedControlSegmentViewModel(string title, int index, bool isSelected)
        {
            Title = title;
            Index = index;
            IsSelected = isSelected;
        }
        #endregion Constructors

        #region Properties
        public string Title
        {
            get => _title;
            private set
            {
                // Ordinal comparison avoids a change notification when the text is the same.
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }

                _title = value;
                OnPropertyChanged();
            }
        }

        public int Index
        {
            get => _index;
            private set
            {
                if (Equals(_index, value))
                {
                    return;
                }

                _index = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This value can be set from within FENVOVEL or from the internal control views which is why the setter is public.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (Equals(_isSelected, value))
                {
                    return;
                }

                _isSelected = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This property provides cleaner bindings from the control's ItemTemplate background XAML.
        /// </summary>
        public string AccessibilityNameText
        {
            get => _accessibilityNameText;
            set
            {
                if (string.Equals(_accessibilityNameText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _accessibilityNameText = value;
                OnPropertyChanged();
            }
        }
        #endregion Properties
    }
}
