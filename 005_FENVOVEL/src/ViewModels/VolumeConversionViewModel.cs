using System.Globalization;
using System.Windows.Input;
using BraroNix.Logging;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Enums;
using Microsoft.Maui.Controls;
using BraroNix.Forms.Command;

namespace FENVOVEL.ViewModels;

public class VolumeConversionViewModel : BaseViewModel
{
    private ICommand _convertInputCommand;
    private ICommand _swapItemCommand;
    private ICommand _changeConversionFromUnitCommand;
    private ICommand _changeConversionToUnitCommand;
    private ICommand _keyDownCommand;
    private ICommand _backSpaceCommand;
    private IList<ConversionItem> _conversionItems;
    private ConversionItem _convertFromConversionItem;
    private ConversionItem _convertToConversionItem;
    private string _convertFromInput;
    private string _convertToInput;

    /// <summary>
    /// Command invoked when the input changed.
    /// </summary>
    public ICommand ConvertInputCommand
    {
        get => _convertInputCommand;
        private set
        {
            _convertInputCommand = value;
            OnPropertyChanged(nameof(ConvertInputCommand));
        }
    }

    /// <summary>
    /// Command invoked when the swap button was tapped.
    /// </summary>
    public ICommand SwapItemCommand
    {
        get => _swapItemCommand;
        private set
        {
            _swapItemCommand = value;
            OnPropertyChanged(nameof(SwapItemCommand));
        }
    }

    /// <summary>
    /// Command invoked when the conversion from unit type was selected.
    /// </summary>
    public ICommand ChangeConversionFromUnitCommand
    {
        get => _changeConversionFromUnitCommand;
        private set
        {
            _changeConversionFromUnitCommand = value;
            OnPropertyChanged(nameof(ChangeConversionFromUnitCommand));
        }
    }

    /// <summary>
    /// Command invoked when the conversion to unit type was selected.
    /// </summary>
    public ICommand ChangeConversionToUnitCommand
    {
        get => _changeConversionToUnitCommand;
        private set
        {
            _changeConversionToUnitCommand = value;
            OnPropertyChanged(nameof(ChangeConversionToUnitCommand));
        }
    }

    /// <summary>
    /// Command invoked when the user presses a button in the keypad.
    /// </summary>
    public ICommand KeyDownCommand
    {
        get => _keyDownCommand;
        private set
        {
            _keyDownCommand = value;
            OnPropertyChanged(nameof(KeyDownCommand));
        }
    }

    /// <summary>
    /// Command invoked when the user hits the back space button
    /// on the keypad.
    /// </summary>
    public ICommand BackSpaceCommand
    {
        get => _backSpaceCommand;
        private set
        {
            _backSpaceCommand = value;
            OnPropertyChanged(nameof(BackSpaceCommand));
        }
    }

    /// <summary>
    /// List of all available volume conversion items.
    /// </summary>
    public IList<ConversionItem> ConversionItems
    {
        get => _conversionItems;
        private set
        {
            _conversionItems = value;
            OnPropertyChanged(nameof(ConversionItems));
        }
    }

    /// <summary>
    /// Selected conversion item that the calculation should be based on.
    /// </summary>
    public ConversionItem ConvertFromConversionItem
    {
        get => _convertFromConversionItem;
        private set
        {
            _convertFromConversionItem = value;
            OnPropertyChanged(nameof(ConvertFromConversionItem));
        }
    }

    /// <summary>
    /// Selected conversion item that the output value should be based on.
    /// </summary>
    public ConversionItem ConvertToConversionItem
    {
        get => _convertToConversionItem;
        private set
        {
            _convertToConversionItem = value;
            OnPropertyChanged(nameof(ConvertToConversionItem));
        }
    }

    /// <summary>
    /// The value in the input field.
    /// </summary>
    public string ConvertFromInput
    {
        get => _convertFromInput;
        set
        {
            // Every assignment, including those from KeyDown, BackSpace and SwapItem, first
            // normalises the text and then recomputes the output, so callers never call
            // ConvertInput after setting this.
            _convertFromInput = ProcessConvertFromInput(value);
            OnPropertyChanged(nameof(ConvertFromInput));
            ConvertInput();
        }
    }

    /// <summary>
    /// The value in the output field.
    /// </summary>
    public string ConvertToInput
    {
        get => _convertToInput;
        private set
        {
            _convertToInput = value;
            OnPropertyChanged(nameof(ConvertToInput));
        }
    }

    private const int MaxCharacterLength = 10;
    private static readonly NumberFormatInfo NumberFormatInfo = new NumberFormatInfo
    {
        NumberDecimalSeparator = ",",
        NumberGroupSeparator = "."
    };

    /// <summary>
    ///  Overrides the default Prepare method to setup ViewModel.
    /// </summary>
    public override void Prepare()
    {
        base.Prepare();

        Title = Translate("VolumeConversion_Title");
        // The placeholder is filled with the translated title when the page view is tracked.
        AnalyticsPageName = "OM01 {0}";
                
        ConvertInputCommand = new Command(ConvertInput);
        SwapItemCommand = new Command(SwapItem);
        ChangeConversionFromUnitCommand = new AsyncCommand(ChangeConversionFromUnit);
        ChangeConversionToUnitCommand = new AsyncCommand(ChangeConversionToUnit);
        KeyDownCommand = new Command<string>(KeyDown);
        BackSpaceCommand = new Command(BackSpace);

        // Writes the backing field directly so that neither normalisation nor conversion runs
        // before any units are loaded.
        _convertFromInput = "0";
    }

    /// <summary>
    ///  Initializes the ViewModel using the retrieved parameters (if any).
    /// </summary>
    public override async Task InitializeAsync()
    {
        await  base.InitializeAsync();

        // Cached data is shown first so the screen fills at once; the second load may replace the
        // list and re-match the selection by abbreviation.
        await LoadContentAsync(RetrievalMode.CacheOnly);
        await LoadContentAsync(RetrievalMode.Default);
    }

    /// <summary>
    ///   Callback invoked to stimulate Connecting.
    /// </summary>
    protected override async Task ConnectedAsync()
    {
        await base.ConnectedAsync();

        await LoadContentAsync(RetrievalMode.NetworkOnly);
    }

    /// <summary>
    ///   Callback invoked to stimulate Pull to Refresh.
    /// </summary>
    protected override async Task RefreshAsync()
    {
        await base.RefreshAsync();

        await LoadContentAsync(RetrievalMode.NetworkOnly);
    }

    /// <summary>
    /// Callback to track ViewCreated event
    /// </summary>
    protected override void TrackViewCreatedEvent()
    {
        string screenName = string.Format(AnalyticsPageName, Title);
        AnalyticsService.TrackPage(screenName);
    }

    /// <summary>
    /// Loads the volume items.
    /// </summary>
    /// <param name="retrievalMode">Retrieval mode to indicate how to load content.</param>
    private async Task LoadContentAsync(RetrievalMode retrievalMode)
    {
        DataResult<ConversionData> conversionDataResult = await DataService.GetConversionDataAsync(retrievalMode);

        // Without usable volume data the current list and selection are left as they are.
        if (!conversionDataResult.IsDataAvailable || conversionDataResult.Result?.VolumeItems == null)
        {
            return;
        }

        ConversionItems = conversionDataResult.Result.VolumeItems;
        var savedFromAbbreviation = SettingsService.SavedFromVolumeConversionItem;
        var savedToAbbreviation = SettingsService.SavedToVolumeConversionItem;

        // The currently selected unit is kept if the new list still has its abbreviation.
        // Otherwise the saved one is used, then "l", then the first item, then an empty item, so
        // the source item is never null after this.
        ConversionItem currentFromInput =
            !string.IsNullOrEmpty(ConvertFromConversionItem?.Abbreviation)
                ? ConversionItems.FirstOrDefault(x => x.Abbreviation == ConvertFromConversionItem.Abbreviation)
                : null;
        currentFromInput ??= !string.IsNullOrEmpty(savedFromAbbreviation)
            ? ConversionItems.FirstOrDefault(x => x.Abbreviation == savedFromAbbreviation)
            : null;
        currentFromInput ??= ConversionItems.FirstOrDefault(x => x.Abbreviation == "l")
                             ?? ConversionItems.FirstOrDefault()
                             ?? new ConversionItem();

        // Same fallback chain for the target unit, with "us.gal" as the preferred default.
        ConversionItem currentToInput =
            !string.IsNullOrEmpty(ConvertToConversionItem?.Abbreviation)
                ? ConversionItems.FirstOrDefault(x => x.Abbreviation == ConvertToConversionItem.Abbreviation)
                : null;
        currentToInput ??= !string.IsNullOrEmpty(savedToAbbreviation)
            ? ConversionItems.FirstOrDefault(x => x.Abbreviation == savedToAbbreviation)
            : null;
        currentToInput ??= ConversionItems.FirstOrDefault(x => x.Abbreviation == "us.gal")
                           ?? ConversionItems.FirstOrDefault()
                           ?? new ConversionItem();

        ConvertFromConversionItem = currentFromInput;
        ConvertToConversionItem = currentToInput;

        ConvertInput();
    }

    /// <summary>
    /// Handles the case that the user taps on the swap button. The values from and to should be swapped
    /// as well as the input and output value.
    /// </summary>
    private void SwapItem()
    {
        if (ConvertFromConversionItem == null || ConvertToConversionItem == null)
        {
            return;
        }

        // Assigning the old output to the input converts it once with the old unit pair. The units
        // are then swapped and the conversion runs again below, so the output ends up matching the
        // swapped pair.
        var newFromInput = ConvertFromInput;
        ConvertFromInput = ConvertToInput;
        ConvertToInput = newFromInput;
        var newToConversionItem = ConvertFromConversionItem;
        ConvertFromConversionItem = ConvertToConversionItem;
        ConvertToConversionItem = newToConversionItem;

        ConvertInput();

        // The swapped pair is persisted so it is restored on the next load.
        SettingsService.SavedFromVolumeConversionItem = ConvertFromConversionItem.Abbreviation;
        SettingsService.SavedToVolumeConversionItem = ConvertToConversionItem.Abbreviation;
    }

    /// <summary>
    /// Converts the input using the selected conversion units. This method executes the conversion from the input unit
    /// to the output unit.
    /// </summary>
    private void ConvertInput()
    {
        // A leading comma or a plain "0" is not parsed; the output just shows "0".
        if (!string.IsNullOrEmpty(ConvertFromInput)
            && ConvertFromInput.IndexOf(",", StringComparison.Ordinal) != 0
            && ConvertFromInput != "0")
        {
            try
            {
                var parsedConvertFromInput = decimal.Parse(ConvertFromInput, NumberFormatInfo);
                // The value is divided by the source factor and multiplied by the target factor.
                // For example, 10 with a source factor of 1 and a target factor of 0.264172 gives
                // 2.64172.
                var convertedValue = (parsedConvertFromInput / ConvertFromConversionItem.Factor) * ConvertToConversionItem.Factor;
                // The result is rounded to four decimals, with midpoints rounded away from zero.
                // It is shown with "." grouping and a "," decimal, so 1234.56789 becomes "1.2346"
                // in grouped form as "1.234,5679".
                ConvertToInput = Math.Round(convertedValue, 4, MidpointRounding.AwayFromZero).ToString("#,##0.####", NumberFormatInfo);
            }
            catch (Exception e)
            {
                Logging.Log(LogLevel.Error, $"Exception in VolumeConversionViewModel ConversionCommand: {e?.Message}");
                ConvertToInput = Translate("CurrencyConversion_Out_Of_Bounds");
                // On a parse or arithmetic failure the output shows the out-of-bounds text. The
                // input is reset to "1" without running the conversion again.
                _convertFromInput = "1";
                OnPropertyChanged(nameof(ConvertFromInput));
            }
        }
        else
        {
            ConvertToInput = "0";
        }
    }

    /// <summary>
    /// Executes a user to change the unit to convert from.
    /// </summary>
    private async Task ChangeConversionFromUnit()
    {
        var conversionUnitSelectionParameters = new ConversionUnitSelectionParameters()
        {
            ConversionItems = ConversionItems,
            Type = ConversionType.Volume,
            Handler = (obj) =>
            {
                ConvertFromConversionItem = obj;
                ConvertInput();
                // The choice is persisted by abbreviation only, matching how LoadContentAsync
                // looks units up again.
                SettingsService.SavedFromVolumeConversionItem = ConvertFromConversionItem.Abbreviation;
            }
        };

        await NavigationService.NavigateAsync<ConversionUnitSelectionViewModel, ConversionUnitSelectionParameters>(conversionUnitSelectionParameters, NavigationType.PushModal);
    }

    /// <summary>
    /// Executes a user to change the unit to convert to.
    /// </summary>
    private async Task ChangeConversionToUnit()
    {
        var conversionUnitSelectionParameters = new ConversionUnitSelectionParameters()
        {
            ConversionItems = ConversionItems,
            Type = ConversionType.Volume,
            Handler = (obj) =>
            {
                ConvertToConversionItem = obj;
                ConvertInput();
                // Persisted by abbreviation for the same lookup on the next load.
                SettingsService.SavedToVolumeConversionItem = ConvertToConversionItem.Abbreviation;
            }
        };

        await NavigationService.NavigateAsync<ConversionUnitSelectionViewModel, ConversionUnitSelectionParameters>(conversionUnitSelectionParameters, NavigationType.PushModal);
    }

    /// <summary>
    /// Deletes the last character that was entered.
    /// </summary>
    private void BackSpace()
    {
        if (!string.IsNullOrEmpty(ConvertFromInput))
        {
            var newFromValue = ConvertFromInput.Remove(ConvertFromInput.Length - 1);
            // Deleting the only character leaves an empty string, which is shown as "0".
            ConvertFromInput = string.IsNullOrEmpty(newFromValue) ? "0" : newFromValue;
        }
    }

    /// <summary>
    /// Processes the user input from the keypad.
    /// </summary>
    /// <param name="input">Input from the keypad. Button values on the keypad are predefined.</param>
    private void KeyDown(string input)
    {
        // Input is capped at MaxCharacterLength characters. A key that would reach or pass the cap
        // is appended and then the result is cut to exactly 10 characters.
        if (!((ConvertFromInput + input).Count() < MaxCharacterLength))
        {
            ConvertFromInput = (ConvertFromInput + input).Substring(0, MaxCharacterLength);
            return;
        }

        ConvertFromInput += input;
    }

    /// <summary>
    /// Processes the newly entered input in regard to user friendliness and checks for validity regarding the decimal
    /// format.
    /// </summary>
    /// <param name="convertFromInput">Previously entered input.</param>
    /// <returns>Processed input.</returns>
    private string ProcessConvertFromInput(string convertFromInput)
    {
        string convertFromInputProcessed;

        if (string.IsNullOrEmpty(convertFromInput)
            || (convertFromInput == "0")
            || (convertFromInput == "00")
            || (convertFromInput == "0,000")
            || (convertFromInput == Translate("CurrencyConversion_Out_Of_Bounds")))
        {
            // Empty or zero-like input.
            convertFromInputProcessed = "0";
        }
        else if (convertFromInput.Count(x => x == ',') > 1)
        {
            // A second comma was entered, drop it again.
            convertFromInputProcessed =
                convertFromInput.Remove(convertFromInput.Count() - 1);
        }
        else if (convertFromInput == ",")
        {
            // Default to a leading 0.
            convertFromInputProcessed = "0,";
        }
        else if ((convertFromInput.StartsWith("0,") && convertFromInput.Count() <= 6)
            || (convertFromInput.IndexOf(",", StringComparison.Ordinal) != -1
            && convertFromInput.IndexOf(",", StringComparison.Ordinal) == convertFromInput.Count() - 1)
            || (convertFromInput.IndexOf(",", StringComparison.Ordinal) != -1
            && convertFromInput.IndexOf(",", StringComparison.Ordinal) == convertFromInput.Count() - 2)
            || (convertFromInput.IndexOf(",", StringComparison.Ordinal) != -1
            && convertFromInput.IndexOf(",", StringComparison.Ordinal) == convertFromInput.Count() - 3)
            || (convertFromInput.IndexOf(",", StringComparison.Ordinal) != -1
            && convertFromInput.IndexOf(",", StringComparison.Ordinal) == convertFromInput.Count() - 4)
            || (convertFromInput.IndexOf(",", StringComparison.Ordinal) != -1
            && convertFromInput.IndexOf(",", StringComparison.Ordinal) == convertFromInput.Count() - 5))
        {
            // Input with a comma among the last characters is kept as entered.
            convertFromInputProcessed = convertFromInput;
        }
        else if (convertFromInput.IndexOf(",", StringComparison.Ordinal) != -1
            && convertFromInput.IndexOf(",", StringComparison.Ordinal) < convertFromInput.Count() - 5)
        {
            // Too many decimals, drop the last entered digit.
            convertFromInputProcessed =
                convertFromInput.Remove(convertFromInput.Count() - 1);
        }
        else
        {
            try
            {
                // Leading zeros are removed before parsing, so "0" followed by "7" becomes "7".
                var trimmedConvertFromInput = convertFromInput.TrimStart('0');
                var parsedConvertFromInput =
                    decimal.Parse(trimmedConvertFromInput, NumberFormatInfo);
                // Reformatting adds group separators while typing. For example, "1.234" plus "5"
                // parses as 12345 because "." is the group separator, and is shown as "12.345".
                convertFromInputProcessed = Math.Round(parsedConvertFromInput, 4,
                    MidpointRounding.AwayFromZero).ToString("#,##0.####",
                    NumberFormatInfo);
            }
            catch (Exception e)
            {
                Logging.Log(LogLevel.Error,
                    $"Exception in VolumeConversionViewModel ProcessConvertFromInput: {e?.Message}");
                // Sets the output message directly; the returned "1" still reaches the setter,
                // which converts it afterwards.
                ConvertToInput =
                    Translate("CurrencyConversion_Out_Of_Bounds");
                convertFromInputProcessed = "1";
            }
        }

        return convertFromInputProcessed;
    }
}
