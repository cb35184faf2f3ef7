/*
 * Shows a two-sided unit conversion in which each side has a unit, an input value and an image,
 * and the sides can be swapped. Values arrive through two-way bindable properties. Their change
 * callbacks write straight into named labels from the XAML and rebuild the swap accessibility text
 * through the translation service. The swap handler runs the bound SwapItemCommand, flips
 * ItemsAreSwapped, moves the selectable unit element to the other side when only one unit may
 * change, and exchanges the two images.
 */
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Models.Data;
using System.Windows.Input;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.Controls;

public partial class ConversionInputControl : ContentView
{
    #region Entity Create Bindings
    /// <summary>
    /// Both item properties register change callbacks, so assigning a new from or to item refreshes
    /// that side's unit labels and rebuilds the swap accessibility text.
    /// </summary>
    public static readonly BindableProperty ConvertFromConversionItemProperty = BindableProperty.Create(propertyName: "ConvertFromConversionItem", returnType: typeof(ConversionItem), declaringType: typeof(ConversionInputControl), defaultValue: null, BindingMode.TwoWay, null, ConvertFromConversionItemPropertyChanged);
    public static readonly BindableProperty ConvertToConversionItemProperty = BindableProperty.Create(propertyName: "ConvertToConversionItem", returnType: typeof(ConversionItem), declaringType: typeof(ConversionInputControl), defaultValue: null, BindingMode.TwoWay, null, ConvertToConversionItemPropertyChanged);
    public static readonly BindableProperty ConvertFromImageProperty = BindableProperty.Create(propertyName: "ConvertFromImage", returnType: typeof(string), declaringType: typeof(ConversionInputControl), defaultValue: null, BindingMode.TwoWay);
    public static readonly BindableProperty ConvertToImageProperty = BindableProperty.Create(propertyName: "ConvertToImage", returnType: typeof(string), declaringType: typeof(ConversionInputControl), defaultValue: null, BindingMode.TwoWay);
    /// <summary>
    /// The input callbacks copy each new value straight into its matching label.
    /// </summary>
    public static readonly BindableProperty ConvertFromInputProperty = BindableProperty.Create(propertyName: "ConvertFromInput", returnType: typeof(string), declaringType: typeof(ConversionInputControl), defaultValue: null, BindingMode.TwoWay, null, ConvertFromPropertyChanged);
    public static readonly BindableProperty ConvertToInputProperty = BindableProperty.Create(propertyName: "ConvertToInput", returnType: typeof(string), declaringType: typeof(ConversionInputControl), defaultValue: null, BindingMode.TwoWay, null, ConvertToPropertyChanged);
    public static readonly BindableProperty SwapItemCommandProperty = BindableProperty.Create(propertyName: "SwapItemCommand", returnType: typeof(ICommand), declaringType: typeof(ConversionInputControl), defaultValue: null, BindingMode.TwoWay);
    public static readonly BindableProperty ChangeConversionFromUnitCommandProperty = BindableProperty.Create(propertyName: "ChangeConversionFromUnitCommand", returnType: typeof(ICommand), declaringType: typeof(ConversionInputControl), defaultValue: null, BindingMode.TwoWay);
    public static readonly BindableProperty ChangeConversionToUnitCommandProperty = BindableProperty.Create(propertyName: "ChangeConversionToUnitCommand", returnType: typeof(ICommand), declaringType: typeof(ConversionInputControl), defaultValue: null, BindingMode.TwoWay);
    /// <summary>
    /// Defaults to true, and while it is true the swap handler leaves unit visibility alone.
    /// </summary>
    public static readonly BindableProperty BothUnitsAreVariableProperty = BindableProperty.Create(propertyName: "BothUnitsAreVariable", returnType: typeof(bool), declaringType: typeof(ConversionInputControl), defaultValue: true, BindingMode.TwoWay);
    #endregion

    public ConversionInputControl()
    {
        InitializeComponent();
        // The inner XAML reads this control's properties, while the control's own context stays
        // the page's, so the properties can still be bound from outside.
        this.Content.BindingContext = this;
        // Must be resolved before the next line and before any item callback runs, because both
        // format translated text with it.
        _translationService = App.Services.GetRequiredService<ITranslationService>();
        // Both items still hold their null defaults here, so string.Format fills both placeholders
        // with empty text. The item callbacks replace this text once real items arrive.
        SwapConversionAccessibilityText = string.Format(_translationService.Translate("ConversionInput_Swap_Accessibility_Text"), ConvertFromConversionItem?.Description, ConvertToConversionItem?.Description);
        // Starts unswapped; each swap flips it, so it is true after an odd number of swaps.
        ItemsAreSwapped = false;
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // Runs on every binding context change, not only the first.
        SetVisibilityOfElements();
    }

    public ConversionItem ConvertFromConversionItem
    {
        get => (ConversionItem)GetValue(ConvertFromConversionItemProperty);
        set => SetValue(ConvertFromConversionItemProperty, value);
    }

    public ConversionItem ConvertToConversionItem
    {
        get => (ConversionItem)GetValue(ConvertToConversionItemProperty);
        set => SetValue(ConvertToConversionItemProperty, value);
    }
    
	public string ConvertFromImage
    {
        get => (string)GetValue(ConvertFromImageProperty);
        set => SetValue(ConvertFromImageProperty, value);
    }

    public string ConvertToImage
    {
        get => (string)GetValue(ConvertToImageProperty);
        set => SetValue(ConvertToImageProperty, value);
    }

    /// <summary>
    /// Reading with no item gives null, but writing needs a non-null item. A write changes the
    /// shared item without refreshing the unit labels, because only the item callbacks set those
    /// labels.
    /// </summary>
    public string ConvertFromUnit
    {
        get => ConvertFromConversionItem?.Abbreviation;
        set => ConvertFromConversionItem.Abbreviation = value;
    }

    public string ConvertToUnit
    {
        get => ConvertToConversionItem?.Abbreviation;
        set => ConvertToConversionItem.Abbreviation = value;
    }

    /// <summary>
    /// Falls back from Description to Abbreviation, and to null when there is no item. For example,
    /// an item with no description and abbreviation km reads as km.
    /// </summary>
    public string ConvertFromUnitAccessibility
    {
        get { return ConvertFromConversionItem?.Description ?? ConvertFromConversionItem?.Abbreviation; }
        set => ConvertFromConversionItem.Description = value;
    }

    public string ConvertToUnitAccessibility
    {
        get { return ConvertToConversionItem?.Description ?? ConvertToConversionItem?.Abbreviation; }
        set => ConvertToConversionItem.Description = value;
    }
    
    public string ConvertFromInput
    {
        get => (string)GetValue(ConvertFromInputProperty);
        set => SetValue(ConvertFromInputProperty, value);
    }

    public string ConvertToInput
    {
        get => (string)GetValue(ConvertToInputProperty);
        set => SetValue(ConvertToInputProperty, value);
    }

    public ITranslationService _translationService { get; private set; }
    /// <summary>
    /// Has no change notification; the constructor and the item callbacks rebuild it.
    /// </summary>
    public string SwapConversionAccessibilityText { get; set; }

    public ICommand SwapItemCommand
    {
        get => (ICommand)GetValue(SwapItemCommandProperty);
        set => SetValue(SwapItemCommandProperty, value);
    }

    public ICommand ChangeConversionFromUnitCommand
    {
        get => (ICommand)GetValue(ChangeConversionFromUnitCommandProperty);
        set => SetValue(ChangeConversionFromUnitCommandProperty, value);
    }

    public ICommand ChangeConversionToUnitCommand
    {
        get => (ICommand)GetValue(ChangeConversionToUnitCommandProperty);
        set => SetValue(ChangeConversionToUnitCommandProperty, value);
    }

    public bool BothUnitsAreVariable
    {
        get => (bool)GetValue(BothUnitsAreVariableProperty);
        set => SetValue(BothUnitsAreVariableProperty, value);
    }

    public bool ItemsAreSwapped { get; set; }

    private void SetVisibilityOfElements()
    {
        // Gives the static to-unit element the same value that the unswapped branch of
        // SwapConversionInputs gives it.
        ToUnitElementStatic.IsVisible = false;
    }
    
    private void SwapConversionInputs(object sender, EventArgs e)
    {
        // SwapItemCommand must be bound, or this line throws. If the command declines, the toggle,
        // visibility change and image swap below still run.
        if (SwapItemCommand.CanExecute(null))
        {
            SwapItemCommand.Execute(null);
        }

        ItemsAreSwapped = !ItemsAreSwapped;
        
        // With BothUnitsAreVariable false, the first tap sets ItemsAreSwapped to true and shows
        // the variable from-unit and the static to-unit. The second tap restores the static
        // from-unit and the variable to-unit. With both units variable, neither branch runs.
        if (ItemsAreSwapped && !BothUnitsAreVariable)
        {
            FromUnitElement.IsVisible = true;
            FromUnitElementStatic.IsVisible = false;
            ToUnitElement.IsVisible = false;
            ToUnitElementStatic.IsVisible = true;
        }
        else if (!ItemsAreSwapped && !BothUnitsAreVariable)
        {
            FromUnitElement.IsVisible = false;
            FromUnitElementStatic.IsVisible = true;
            ToUnitElement.IsVisible = true;
            ToUnitElementStatic.IsVisible = false;
        }

        // Goes through the bindable setters, so with TwoWay bindings the swapped images also flow
        // back to their sources.
        var fromImage = ConvertFromImage;
        ConvertFromImage = ConvertToImage;
        ConvertToImage = fromImage;
    }

    /// <summary>
    /// A null value leaves the label with no text.
    /// </summary>
    public static void ConvertFromPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (ConversionInputControl)bindable;
        control.labelConvertFromInput.Text = (string)newValue;
    }

    public static void ConvertToPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (ConversionInputControl)bindable;
        control.labelConvertToInput.Text = (string)newValue;
    }

    public static void ConvertFromConversionItemPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (ConversionInputControl)bindable;
        var conversionItem = (ConversionItem)newValue;
        // Both the variable and static labels get the abbreviation, so whichever one is visible
        // after a swap shows the current unit.
        control.convertFromUnitVariable.Text = conversionItem?.Abbreviation;
        control.convertFromUnitStatic.Text = conversionItem?.Abbreviation;
        // Reads both sides through their accessibility properties, so the text pairs the current
        // items. If the to item is still null, its placeholder is filled with empty text.
        control.SwapConversionAccessibilityText = string.Format(control._translationService.Translate("ConversionInput_Swap_Accessibility_Text"), control.ConvertFromUnitAccessibility, control.ConvertToUnitAccessibility);
    }

    /// <summary>
    /// Mirrors the from callback on the to side, so either item change yields the same rebuilt
    /// text.
    /// </summary>
    public static void ConvertToConversionItemPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (ConversionInputControl)bindable;
        var conversionItem = (ConversionItem)newValue;
        control.convertToUnitVariable.Text = conversionItem?.Abbreviation;
        control.convertToUnitStatic.Text = conversionItem?.Abbreviation;
        control.SwapConversionAccessibilityText = string.Format(control._translationService.Translate("ConversionInput_Swap_Accessibility_Text"), control.ConvertFromUnitAccessibility, control.ConvertToUnitAccessibility);
    }
}
