/*
 * A map pin with an extra bindable integer Index, two-way and 0 by default; CustomMap's tap
 * handling uses the pin's BindingContext rather than this value.
 */
using Microsoft.Maui.Controls.Maps;

namespace FENVOVEL.Elements
{
    public class CustomPin : Pin
    {
        #region -- Public Bindable Properties --

        public static readonly BindableProperty IndexProperty =
            BindableProperty.Create(
                propertyName: nameof(Index),
                returnType: typeof(int),
                declaringType: typeof(CustomPin),
                defaultValue: 0,
                defaultBindingMode: BindingMode.TwoWay);
        #endregion

        #region -- Public Properties --

        public int Index
        {
            get => (int)GetValue(IndexProperty);
            set => SetValue(IndexProperty, value);
        }

        #endregion
    }
}
