/*
 * WebView carrying two one-way bindable flags, HasTable and DynamicHeight, which this class stores
 * and exposes but does not act on itself.
 */
using Xamarin.Forms;

namespace FENVOVEL.Elements
{

    /// <summary>
    /// Extended WebView implementation with HasTable and DynamicHeight properties for contentBlock views
    /// </summary>
    public  class CustomWebView : WebView
    {
        public static readonly BindableProperty HasTableProperty = BindableProperty.Create(nameof(HasTable), typeof(bool), typeof(CustomWebView), null, BindingMode.OneWay);
        public static readonly BindableProperty DynamicHeightProperty = BindableProperty.Create(nameof(DynamicHeight), typeof(bool), typeof(CustomWebView), null, BindingMode.OneWay);

        public bool HasTable
        {
            get => (bool)GetValue(HasTableProperty);

            set
            {
                // The setter returns early on an unchanged value; bindings write through SetValue
                // and skip this check.
                if (HasTable == value) { return; }

                SetValue(HasTableProperty, value);

                OnPropertyChanged(nameof(HasTable));
            }
        }

        public bool DynamicHeight
        {
            get => (bool)GetValue(DynamicHeightProperty);

            set
            {
                // Same pattern as HasTable: an unchanged value raises no notification.
                if (DynamicHeight == value) { return; }

                SetValue(DynamicHeightProperty, value);

                OnPropertyChanged(nameof(DynamicHeight));
            }
        }
    }
}
