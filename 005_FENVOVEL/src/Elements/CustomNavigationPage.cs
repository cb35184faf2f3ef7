/*
 * A navigation page with a bindable BackButtonText string that is empty by default and two-way.
 * One constructor starts with no page, and the other pushes the given page as root. The change
 * callback writes each new value back to the same property.
 */
using Microsoft.Maui.Controls;

namespace FENVOVEL.Elements
{
    public class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage()
        {

        }

        public CustomNavigationPage(Page page)
            : base(page)
        {
        }

        #region -- Public Bindable Properties --
        public static readonly BindableProperty BackButtonTextProperty =
            BindableProperty.Create(
                propertyName: nameof(BackButtonText),
                returnType: typeof(string),
                declaringType: typeof(CustomNavigationPage),
                defaultValue: string.Empty,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: BackButtonTextIdPropertyChanged);
        #endregion

        #region -- Public Properties --
        public string BackButtonText
        {
            get => (string)GetValue(BackButtonTextProperty);
            set => SetValue(BackButtonTextProperty, value);
        }
        #endregion

        #region -- Public methods --

        /// <summary>
        /// Called after every change of BackButtonText; assigning the new value again stores the
        /// same string the property already holds.
        /// </summary>
        static void BackButtonTextIdPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CustomNavigationPage element)
            {
                element.BackButtonText = (string)newValue;
            }
        }

        #endregion
    }
}
