/*
 * Defines a popup-based loading view with a bindable string Title that binds two-way by default.
 * The setter skips values that are ordinally equal to the current one, so a re-bound identical
 * string neither stores again nor raises a change notification.
 */
using FENVOVEL.Effects;
using System;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingViewControl : SfPopupLayout
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(LoadingViewControl), defaultBindingMode: BindingMode.TwoWay);

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set
            {
                // Ordinal comparison treats strings differing only in case or culture as a change.
                if (string.Equals(Title, value, StringComparison.Ordinal))
                    return;

                SetValue(TitleProperty, value);
                OnPropertyChanged(nameof(Title));
            }
        }

        public LoadingViewControl()
        {
            InitializeComponent();
        }
    }
}
