/*
 * Code-behind for a reusable view that shows a "from" and a "to" conversion unit, each with an
 * input label, an image and a unit element, plus a swap action between them. Parents pass in
 * items, images, input text and commands through bindable properties. Property-changed callbacks
 * copy the values straight into named XAML elements and rebuild a translated accessibility caption
 * for the swap action. When only one unit may be changed, the swap handler flips an
 * ItemsAreSwapped flag and toggles visibility and the accessibility tree so that the changeable
 * and fixed unit elements trade sides.
 */
using System;
using System.Windows.Input;
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Effects;
using FENVOVEL.Models.Data;
using FENVOVEL.Services.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConversionInputControl : ContentView
    {
        /// <summary>
        /// Resolved once in the constructor and exposed through the _translationService property,
        /// which the static callbacks use to build the swap caption.
        /// </summary>
        private ITranslationService _translationServiceInstance;
        private string _swapConversionAccessibilityText;
        /// <summary>
        /// Tracks whether the two sides have been swapped an odd number of times;
        /// SwapConversionInputs reads it to choose which side shows the fixed unit element.
        /// </summary>
        private bool _itemsAreSwapped;

        public ConversionInputControl()
        {
            // Must run first so the named elements exist before the callbacks and
            // SetVisibilityOfElements touch them.
            InitializeComponent();

            // Only the inner content binds to this control. The control's own BindingContext still
            // comes from its parent, so bindings a page declares on this control resolve against
            // the page's context.
            Content.BindingContext = this;

            // GetRequiredService throws if no ITranslationService is registered. The service must
            // be assigned before the Format call below and before any item callback, since both
            // call Translate.
            _translationService = App.Services.GetRequiredService<ITranslationService>();

            // At construction both items are still null, so both placeholders format as empty
            // text. The item callbacks rebuild this caption once real items arrive.
            SwapConversionAccessibilityText = string.Format(_translationService.Translate("ConversionInput_Swap_Accessibility_Text"), ConvertFromConversionItem?.Description, ConvertToConversionItem?.Description);

            ItemsAreSwapped = false;
        }

        /// <summary>
        /// Runs when the parent's context reaches the control, which resets the accessibility tree
        /// and the fixed "to" element according to BothUnitsAreVariable.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            SetVisibilityOfElements();
        }

        /// <summary>
        /// Changes go through ConvertFromConversionItemPropertyChanged, which pushes the
        /// abbreviation into both "from" unit labels.
        /// </summary>
        public static readonly BindableProperty ConvertFromConversionItemProperty = BindableProperty.Create(nameof(ConvertFromConversionItem), typeof(ConversionItem), typeof(ConversionInputControl), null, BindingMode.OneWay, propertyChanged: ConvertFromConversionItemPropertyChanged);

        public ConversionItem ConvertFromConversionItem
        {
            get => (ConversionItem)GetValue(ConvertFromConversionItemProperty);
            // A XAML binding writes through SetValue directly, so these extra notifications fire
            // only when code assigns the property.
            set
            {
                if (Equals(ConvertFromConversionItem, value))
                    return;

                SetValue(ConvertFromConversionItemProperty, value);

                // The unit and accessibility properties derive from the item, so they are raised
                // here as well.
                OnPropertyChanged(nameof(ConvertFromUnit));
                OnPropertyChanged(nameof(ConvertFromUnitAccessibility));
                OnPropertyChanged(nameof(ConvertFromConversionItem));

            }
        }

        /// <summary>
        /// Mirrors ConvertFromConversionItemProperty for the "to" side, with
        /// ConvertToConversionItemPropertyChanged as its callback.
        /// </summary>
        public static readonly BindableProperty ConvertToConversionItemProperty = BindableProperty.Create(nameof(ConvertToConversionItem), typeof(ConversionItem), typeof(ConversionInputControl), null, BindingMode.OneWay, propertyChanged: ConvertToConversionItemPropertyChanged);

        public ConversionItem ConvertToConversionItem
        {
            get => (ConversionItem)GetValue(ConvertToConversionItemProperty);
            set
            {
                if (Equals(ConvertToConversionItem, value))
                    return;

                SetValue(ConvertToConversionItemProperty, value);

                OnPropertyChanged(nameof(ConvertToUnit));
                OnPropertyChanged(nameof(ConvertToUnitAccessibility));
                OnPropertyChanged(nameof(ConvertToConversionItem));

            }
        }

        /// <summary>
        /// Holds an image string for the "from" side. SwapConversionInputs exchanges it with
        /// ConvertToImage.
        /// </summary>
        public static readonly BindableProperty ConvertFromImageProperty = BindableProperty.Create(nameof(ConvertFromImage), typeof(string), typeof(ConversionInputControl), null, BindingMode.OneWay);

        public string ConvertFromImage
        {
            get => (string)GetValue(ConvertFromImageProperty);
            set
            {
                if (string.Equals(ConvertFromImage, value, System.StringComparison.Ordinal))
                    return;

                SetValue(ConvertFromImageProperty, value);

                OnPropertyChanged(nameof(ConvertFromImage));
            }
        }

        public static readonly BindableProperty ConvertToImageProperty = BindableProperty.Create(nameof(ConvertToImage), typeof(string), typeof(ConversionInputControl), null, BindingMode.OneWay);

        public string ConvertToImage
        {
            get => (string)GetValue(ConvertToImageProperty);
            set
            {
                if (string.Equals(ConvertToImage, value, System.StringComparison.Ordinal))
                    return;

                SetValue(ConvertToImageProperty, value);

                OnPropertyChanged(nameof(ConvertToImage));
            }
        }

        /// <summary>
        /// Reads and writes the Abbreviation of the current item. Setting it writes into the shared
        /// item object, and it throws if no item has been assigned.
        /// </summary>
        public string ConvertFromUnit
        {
            get => ConvertFromConversionItem?.Abbreviation;
            set
            {
                if (string.Equals(ConvertFromUnit, value, System.StringComparison.Ordinal))
                    return;

                ConvertFromConversionItem.Abbreviation = value;
                OnPropertyChanged(nameof(ConvertFromUnit));
            }
        }

        public string ConvertToUnit
        {
            get => ConvertToConversionItem?.Abbreviation;
            set
            {
                if (string.Equals(ConvertToUnit, value, System.StringComparison.Ordinal))
                    return;

                ConvertToConversionItem.Abbreviation = value;
                OnPropertyChanged(nameof(ConvertToUnit));
            }
        }

        /// <summary>
        /// Falls back to the abbreviation when the item has no description. For example,
        /// Description null and Abbreviation "kg" gives "kg"; with no item it gives null.
        /// </summary>
        public string ConvertFromUnitAccessibility
        {
            get => ConvertFromConversionItem?.Description ?? ConvertFromConversionItem?.Abbreviation;
            set
            {
                if (string.Equals(ConvertFromUnitAccessibility, value, System.StringComparison.Ordinal))
                    return;

                // Writes the description into the item itself, so any other holder of the same
                // item sees the change.
                ConvertFromConversionItem.Description = value;
                OnPropertyChanged(nameof(ConvertFromUnitAccessibility));
            }
        }

        public string ConvertToUnitAccessibility
        {
            get => ConvertToConversionItem?.Description ?? ConvertToConversionItem?.Abbreviation;
            set
            {
                if (string.Equals(ConvertToUnitAccessibility, value, System.StringComparison.Ordinal))
                    return;

                ConvertToConversionItem.Description = value;
                OnPropertyChanged(nameof(ConvertToUnitAccessibility));
            }
        }

        /// <summary>
        /// The callback writes the text straight into labelConvertFromInput instead of relying on a
        /// binding in the XAML.
        /// </summary>
        public static readonly BindableProperty ConvertFromInputProperty = BindableProperty.Create(nameof(ConvertFromInput), typeof(string), typeof(ConversionInputControl), null, BindingMode.OneWay, propertyChanged: ConvertFromPropertyChanged);

        public static void ConvertFromPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ConversionInputControl)bindable).labelConvertFromInput.Text = (string)newValue;
        }

        public string ConvertFromInput
        {
            get => (string)GetValue(ConvertFromInputProperty);
            set
            {
                if (string.Equals(ConvertFromInput, value, System.StringComparison.Ordinal))
                    return;

                SetValue(ConvertFromInputProperty, value);

                OnPropertyChanged(nameof(ConvertFromInput));
            }
        }

        public static readonly BindableProperty ConvertToInputProperty = BindableProperty.Create(nameof(ConvertToInput), typeof(string), typeof(ConversionInputControl), null, BindingMode.OneWay, propertyChanged: ConvertToPropertyChanged);

        /// <summary>
        /// Copies the new text into labelConvertToInput; a null value clears the label.
        /// </summary>
        public static void ConvertToPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ConversionInputControl)bindable).labelConvertToInput.Text = (string)newValue;
        }
        public string ConvertToInput
        {
            get => (string)GetValue(ConvertToInputProperty);
            set
            {
                if (string.Equals(ConvertToInput, value, System.StringComparison.Ordinal))
                    return;

                SetValue(ConvertToInputProperty, value);

                OnPropertyChanged(nameof(ConvertToInput));
            }
        }
        
        /// <summary>
        /// Public getter with a private setter; only the constructor assigns it.
        /// </summary>
        public ITranslationService _translationService
        {
            get => _translationServiceInstance;
            private set
            {
                if (Equals(_translationServiceInstance, value))
                    return;
                _translationServiceInstance = value;
                OnPropertyChanged(nameof(_translationService));
            }
        }

        /// <summary>
        /// Filled with the translated swap caption, the "from" accessibility text first and the
        /// "to" text second.
        /// </summary>
        public string SwapConversionAccessibilityText
        {
            get => _swapConversionAccessibilityText;
            set
            {
                if (string.Equals(_swapConversionAccessibilityText, value, StringComparison.Ordinal))
                    return;
                _swapConversionAccessibilityText = value;
                OnPropertyChanged(nameof(SwapConversionAccessibilityText));
            }
        }

        /// <summary>
        /// Executed by SwapConversionInputs before the local swap, so the parent can exchange its
        /// own items.
        /// </summary>
        public static readonly BindableProperty SwapItemCommandProperty = BindableProperty.Create(nameof(SwapItemCommand), typeof(ICommand), typeof(ConversionInputControl), null, BindingMode.OneWay);

        public ICommand SwapItemCommand
        {
            get => (ICommand)GetValue(SwapItemCommandProperty);
            set
            {
                if (Equals(SwapItemCommand, value))
                    return;

                SetValue(SwapItemCommandProperty, value);

                OnPropertyChanged(nameof(SwapItemCommand));
            }
        }

        public static readonly BindableProperty ChangeConversionFromUnitCommandProperty = BindableProperty.Create(nameof(ChangeConversionFromUnitCommand), typeof(ICommand), typeof(ConversionInputControl), null, BindingMode.OneWay);

        public ICommand ChangeConversionFromUnitCommand
        {
            get => (ICommand)GetValue(ChangeConversionFromUnitCommandProperty);
            set
            {
                if (Equals(ChangeConversionFromUnitCommand, value))
                    return;

                SetValue(ChangeConversionFromUnitCommandProperty, value);

                OnPropertyChanged(nameof(ChangeConversionFromUnitCommand));
            }
        }

        public static readonly BindableProperty ChangeConversionToUnitCommandProperty = BindableProperty.Create(nameof(ChangeConversionToUnitCommand), typeof(ICommand), typeof(ConversionInputControl), null, BindingMode.OneWay);

        public ICommand ChangeConversionToUnitCommand
        {
            get => (ICommand)GetValue(ChangeConversionToUnitCommandProperty);
            set
            {
                if (Equals(ChangeConversionToUnitCommand, value))
                    return;

                SetValue(ChangeConversionToUnitCommandProperty, value);

                OnPropertyChanged(nameof(ChangeConversionToUnitCommand));
            }
        }

        /// <summary>
        /// Defaults to true, meaning both sides can change. When false, one side shows a fixed unit
        /// element, and swapping moves it between sides.
        /// </summary>
        public static readonly BindableProperty BothUnitsAreVariableProperty = BindableProperty.Create(nameof(BothUnitsAreVariable), typeof(bool), typeof(ConversionInputControl), true, BindingMode.OneWay);

        public bool BothUnitsAreVariable
        {
            get => (bool)GetValue(BothUnitsAreVariableProperty);
            set
            {
                if (BothUnitsAreVariable == value)
                    return;

                SetValue(BothUnitsAreVariableProperty, value);

                OnPropertyChanged(nameof(BothUnitsAreVariable));
            }
        }

        /// <summary>
        /// Held in a plain field and not a bindable property, so only this control changes it.
        /// </summary>
        public bool ItemsAreSwapped
        {
            get => _itemsAreSwapped;
            set
            {
                if (_itemsAreSwapped == value)
                    return;

                _itemsAreSwapped = value;

                OnPropertyChanged(nameof(ItemsAreSwapped));
            }
        }

        /// <summary>
        /// Starts the unswapped layout: the fixed "to" element is hidden, and the changeable "to"
        /// unit is the one read by accessibility services.
        /// </summary>
        private void SetVisibilityOfElements()
        {
            ToUnitElementStatic.IsVisible = false;
            AutomationProperties.SetIsInAccessibleTree(ToUnitElementStatic, false);
            AutomationProperties.SetIsInAccessibleTree(convertToUnitStatic, false);
            AutomationProperties.SetIsInAccessibleTree(convertToUnitVariable, true);

            // Both branches add the fixed "from" unit to the accessibility tree; the else branch
            // also removes the changeable "from" unit.
            if (BothUnitsAreVariable)
            {
                AutomationProperties.SetIsInAccessibleTree(convertFromUnitStatic, true);
            }
            else
            {
                AutomationProperties.SetIsInAccessibleTree(convertFromUnitStatic, true);
                AutomationProperties.SetIsInAccessibleTree(convertFromUnitVariable, false);
            }
        }

        /// <summary>
        /// Tap handler wired in XAML. SwapItemCommand must be set, because its CanExecute is called
        /// without a null check.
        /// </summary>
        private void SwapConversionInputs(object sender, EventArgs e)
        {
            if (SwapItemCommand.CanExecute(null))
            {
                SwapItemCommand.Execute(null);
            }

            // Toggling happens after the command, so the layout below follows the new state.
            // Starting from false, the first tap gives true and the second gives false again.
            ItemsAreSwapped = !ItemsAreSwapped;

            // With one fixed side, swapped state shows the changeable element on the "from" side
            // and the fixed one on the "to" side, and only the visible pair stays in the
            // accessibility tree.
            if (ItemsAreSwapped && !BothUnitsAreVariable)
            {
                FromUnitElement.IsVisible = true;
                FromUnitElementStatic.IsVisible = false;
                ToUnitElement.IsVisible = false;
                ToUnitElementStatic.IsVisible = true;
                AutomationProperties.SetIsInAccessibleTree(convertToUnitStatic, true);
                AutomationProperties.SetIsInAccessibleTree(convertToUnitVariable, false);
                AutomationProperties.SetIsInAccessibleTree(convertFromUnitStatic, false);
                AutomationProperties.SetIsInAccessibleTree(convertFromUnitVariable, true);
            }
            else if(!ItemsAreSwapped && !BothUnitsAreVariable)
            {
                FromUnitElement.IsVisible = false;
                FromUnitElementStatic.IsVisible = true;
                ToUnitElement.IsVisible = true;
                ToUnitElementStatic.IsVisible = false;
                AutomationProperties.SetIsInAccessibleTree(convertToUnitStatic, false);
                AutomationProperties.SetIsInAccessibleTree(convertToUnitVariable, true);
                AutomationProperties.SetIsInAccessibleTree(convertFromUnitStatic, true);
                AutomationProperties.SetIsInAccessibleTree(convertFromUnitVariable, false);
            }

            // Swapping through the CLR setters means each side raises its own change notification.
            var tempImageSource = ConvertFromImage;
            ConvertFromImage = ConvertToImage;
            ConvertToImage = tempImageSource;
        }

        /// <summary>
        /// Expects a non-null item, since Abbreviation is read straight from newValue. Both "from"
        /// labels are updated so whichever one is visible shows the current unit.
        /// </summary>
        public static void ConvertFromConversionItemPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (ConversionInputControl)bindable;
            var newConversionItem = (ConversionItem)newValue;
            control.convertFromUnitVariable.Text = newConversionItem.Abbreviation;
            control.convertFromUnitStatic.Text = newConversionItem.Abbreviation;
            // The caption is rebuilt from both sides' current accessibility text, so changing one
            // item also refreshes the mention of the other.
            control.SwapConversionAccessibilityText = string.Format(control._translationService.Translate("ConversionInput_Swap_Accessibility_Text"), control.ConvertFromUnitAccessibility, control.ConvertToUnitAccessibility);
        }

        /// <summary>
        /// Same as the "from" callback but for the "to" labels. It also needs a non-null item.
        /// </summary>
        public static void ConvertToConversionItemPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (ConversionInputControl)bindable;
            var newConversionItem = (ConversionItem)newValue;
            control.convertToUnitVariable.Text = newConversionItem.Abbreviation;
            control.convertToUnitStatic.Text = newConversionItem.Abbreviation;
            // Rebuilt in the same order as the "from" callback, so the caption reads the same
            // whichever side changed last.
            control.SwapConversionAccessibilityText = string.Format(control._translationService.Translate("ConversionInput_Swap_Accessibility_Text"), control.ConvertFromUnitAccessibility, control.ConvertToUnitAccessibility);

        }
    }
}
