/*
 * SearchBar subclass that adds bindable properties for the bar color, the text-field color and an
 * accessibility flag, and removes itself from the accessibility tree once it has a binding
 * context.
 */
using Xamarin.Forms;

namespace FENVOVEL.Elements
{
    public class CustomSearchBar : SearchBar
    {
        /// <summary>
        /// Defaults to Color.Default and binds one way.
        /// </summary>
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(CustomSearchBar), Color.Default, BindingMode.OneWay);
        /// <summary>
        /// Registered as an attached, two-way property with a Transparent default; its callback
        /// writes back through the setter, which returns on an unchanged value.
        /// </summary>
        public static readonly BindableProperty TextViewBackgroundColorProperty = BindableProperty.CreateAttached(nameof(TextViewBackgroundColor), typeof(Color), typeof(CustomSearchBar), Color.Transparent, BindingMode.TwoWay, propertyChanged: TextViewBackgroundChanged);

        /// <summary>
        /// Attached, one-way, true by default and without a change callback;
        /// OnBindingContextChanged does not read it.
        /// </summary>
        public static readonly BindableProperty IsAvailableForAccessibilityProperty = BindableProperty.CreateAttached("IsAvailableForAccessibility", typeof(bool), typeof(CustomSearchBar), true, BindingMode.OneWay, propertyChanged: null);

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A null binding context leaves the accessibility setting untouched; once a context is
            // set, the control is taken out of the accessible tree, and nothing here puts it back.
            if (BindingContext != null)
            {
                AutomationProperties.SetIsInAccessibleTree(this, false);
            }
        }

        public Color BarBackgroundColor
        {
            get { return (Color)GetValue(BarBackgroundColorProperty); }
            set
            {
                // Returns early on an unchanged color so no extra notification is raised.
                if (BarBackgroundColor == value)
                {
                    return;
                }

                SetValue(BarBackgroundColorProperty, value);

                OnPropertyChanged(nameof(BarBackgroundColor));
            }
        }

        public Color TextViewBackgroundColor
        {
            get { return (Color)GetValue(TextViewBackgroundColorProperty); }
            set
            {
                if (TextViewBackgroundColor == value)
                {
                    return;
                }

                SetValue(TextViewBackgroundColorProperty, value);

                OnPropertyChanged(nameof(TextViewBackgroundColor));
            }
        }

        public bool IsAvailableForAccessibility
        {
            get { return (bool)GetValue(IsAvailableForAccessibilityProperty); }
            set
            {
                if (IsAvailableForAccessibility == value)
                {
                    return;
                }

                SetValue(IsAvailableForAccessibilityProperty, value);

                OnPropertyChanged(nameof(IsAvailableForAccessibility));
            }
        }

        private static void TextViewBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CustomSearchBar control)
            {
                control.TextViewBackgroundColor = (Color)newValue;
            }
        }

    }
}
