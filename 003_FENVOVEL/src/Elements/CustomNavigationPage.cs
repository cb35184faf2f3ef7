/*
 * NavigationPage that exposes a bindable BackButtonText string, one-way and empty by default,
 * which this class only stores and announces.
 */
using Xamarin.Forms;

namespace FENVOVEL.Elements
{
    public class CustomNavigationPage : NavigationPage
    {
        /// <summary>
        /// The changed callback writes the new value back through the CLR setter, whose equality
        /// check returns at once, so no loop arises.
        /// </summary>
        public static readonly BindableProperty BackButtonTextProperty = BindableProperty.Create(nameof(BackButtonText), typeof(string), typeof(CustomNavigationPage), string.Empty, BindingMode.OneWay, propertyChanged: BackButtonTextIdPropertyChanged);

        public CustomNavigationPage()
        {

        }

        public CustomNavigationPage(Page page)
            : base(page)
        { }

        public string BackButtonText
        {
            get { return (string)GetValue(BackButtonTextProperty); }
            set
            {
                // string.Equals compares ordinally and accepts nulls, so null and empty count as
                // different values.
                if (string.Equals(BackButtonText, value))
                {
                    return;
                }

                SetValue(BackButtonTextProperty, value);

                OnPropertyChanged(nameof(BackButtonText));
            }
        }

        private static void BackButtonTextIdPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CustomNavigationPage control)
            {
                control.BackButtonText = (string)newValue;
            }
        }
    }
}
