/*
 * A Xamarin.Forms view that reads its binding context as DouaneContentBlockData and, when the cast
 * succeeds, presents itself to screen readers as a single button named by the data's SubTitle.
 */
using FENVOVEL.Models.DataTemplate;
using Xamarin.Forms;

namespace FENVOVEL.Controls
{
    public partial class DouaneCountryContentBlockControl : ContentView
    {
        private DouaneContentBlockData _douaneContentBlockData;

        public DouaneCountryContentBlockControl()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A context of any other type yields null, which skips the accessibility setup and
            // leaves any earlier name and traits in place.
            DouaneContentBlockData = BindingContext as DouaneContentBlockData;

            if (DouaneContentBlockData != null)
            {
                AutomationProperties.SetIsInAccessibleTree(this, true);
                AutomationProperties.SetName(this, DouaneContentBlockData.SubTitle);

                Effects.Accessibility.SetAccessibilityTraits(this, Effects.Accessibility.AccessibilityTrait.Button);
            }
        }

        private DouaneContentBlockData DouaneContentBlockData
        {
            get { return _douaneContentBlockData; }
            set
            {
                // Reassigning an equal value returns early, so no PropertyChanged is raised.
                if (Equals(_douaneContentBlockData, value))
                {
                    return;
                }

                _douaneContentBlockData = value;
                OnPropertyChanged();
            }
        }
    }
}
