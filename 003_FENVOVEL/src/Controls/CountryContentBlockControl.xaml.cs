/*
 * Turns this view's binding context into accessibility data: when the context is a
 * CountryContentBlockData, the view joins the accessibility tree and is named after its subtitle.
 */
using System;
using FENVOVEL.Models.DataTemplate;
using FENVOVEL.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountryContentBlockControl : ContentView
    {
        public CountryContentBlockControl()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A context of any other type yields null, so the accessibility setup below is
            // skipped.
            CountryContentBlockData = BindingContext as CountryContentBlockData;

            if (CountryContentBlockData != null)
            {
                AutomationProperties.SetIsInAccessibleTree(this, true);
                // A null SubTitle skips AddTrait and sets a null name.
                AutomationProperties.SetName(this, CountryContentBlockData.SubTitle?.AddTrait());
            }
        }

        CountryContentBlockData bag;
        CountryContentBlockData CountryContentBlockData
        {
            get => bag;
            set
            {
                // Assigning an equal value raises no property change.
                if (object.Equals(bag, value))
                    return;

                bag = value;
                OnPropertyChanged(nameof(CountryContentBlockData));
            }
        }
    }
}
