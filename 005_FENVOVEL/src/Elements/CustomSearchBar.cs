/*
 * A search bar that its constructor presets to 18-point text and a transparent bar. The app's
 * WhiteBackgroundColor resource goes behind the text box and on the cancel button, and one gray is
 * used for both text and placeholder. It also carries three extra bindable values: a bar colour, a
 * text-box colour and an accessibility flag, which this class only stores.
 */
using Microsoft.Maui.Controls;

namespace FENVOVEL.Elements
{
    public class CustomSearchBar : SearchBar
    {
        public CustomSearchBar()
        {
            FontSize = 18;
            BackgroundColor = Colors.Transparent;

            // Reads the app-level resource dictionary, so App.Current must exist and hold a Color
            // under this key before any instance is built.
            var searchBoxColor = (Color)App.Current.Resources["WhiteBackgroundColor"];
            TextViewBackgroundColor = searchBoxColor;
            CancelButtonColor = searchBoxColor;

            var connectionTextColor = Color.FromArgb("#535353");
            TextColor = connectionTextColor;
            PlaceholderColor = connectionTextColor;
        }

        #region -- Public Bindable Properties --

        /// <summary>
        /// No default colour: the value is null until set, and it flows one-way.
        /// </summary>
        public static readonly BindableProperty BarBackgroundColorProperty =
            BindableProperty.Create(
                propertyName: nameof(BarBackgroundColor),
                returnType: typeof(Color),
                declaringType: typeof(CustomSearchBar),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Created as an attached property, so other bindables can carry it too; its default is
        /// transparent, though the constructor overrides it.
        /// </summary>
        public static readonly BindableProperty TextViewBackgroundColorProperty =
            BindableProperty.CreateAttached(
                propertyName: nameof(TextViewBackgroundColor),
                returnType: typeof(Color),
                declaringType: typeof(CustomSearchBar),
                defaultValue: Colors.Transparent,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: TextViewBackgroundChanged);

        /// <summary>
        /// Attached bool, true by default, one-way; nothing in this class reacts to it.
        /// </summary>
        public static readonly BindableProperty IsAvailableForAccessibilityProperty =
            BindableProperty.CreateAttached("IsAvailableForAccessibility", typeof(bool), typeof(CustomSearchBar), true, BindingMode.OneWay, propertyChanged: null);
        #endregion

        #region -- Public Properties --

        public Color BarBackgroundColor
        {
            get => (Color)GetValue(BarBackgroundColorProperty);
            set => SetValue(BarBackgroundColorProperty, value);
        }

        public Color TextViewBackgroundColor
        {
            get => (Color)GetValue(TextViewBackgroundColorProperty);
            set => SetValue(TextViewBackgroundColorProperty, value);
        }

        public bool IsAvailableForAccessibility
        {
            get => (bool)GetValue(IsAvailableForAccessibilityProperty);
            set => SetValue(IsAvailableForAccessibilityProperty, value);
        }

        #endregion

        #region -- Static Methods --

        /// <summary>
        /// Fires after each change of TextViewBackgroundColor and assigns that value back to the
        /// same bar.
        /// </summary>
        static void TextViewBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CustomSearchBar element)
            {
                element.TextViewBackgroundColor = (Color)newValue;
            }
        }

        #endregion
    }
}
