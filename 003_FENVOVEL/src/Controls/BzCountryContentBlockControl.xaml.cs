/*
 * Presents a content block view that, once bound to BzContentBlockData, marks itself for
 * accessibility as a button named by the data's SubTitle, keeping the cast context in a private
 * property that notifies only on change.
 */
using FENVOVEL.Effects;
using FENVOVEL.Models.Analytics;
using FENVOVEL.Models.DataTemplate;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BzCountryContentBlockControl : ContentView
    {
        private BzContentBlockData bns;

        public BzCountryContentBlockControl ()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A context of any other type becomes null, so the accessibility setup is skipped.
            BzContentBlockData = BindingContext as BzContentBlockData;

            if (BzContentBlockData != null)
            {
                AutomationProperties.SetIsInAccessibleTree(this, true);
                AutomationProperties.SetName(this, BzContentBlockData.SubTitle);
                Accessibility.SetAccessibilityTraits(this, Accessibility.AccessibilityTrait.Button);
            }
        }

        private BzContentBlockData BzContentBlockData
        {
            get { return bns; }
            set
            {
                // Rebinding the same instance raises no change event.
                if (Equals(bns, value))
                {
                    return;
                }

                bns = value;
                OnPropertyChanged("BzContentBlockData");
            }
        }
    }
}
