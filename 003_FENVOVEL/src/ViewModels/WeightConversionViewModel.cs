/*
 * Converts a weight typed on an on-screen keypad from one unit to another, using unit factors
 * loaded through DataService. Digit keys and backspace edit ConvertFromInput, whose setter
 * normalizes the text with ProcessConvertFromInput and then calls ConvertInput, which writes the
 * formatted result to ConvertToInput. Units are changed through a modal selection page or a swap,
 * and each change is stored by abbreviation in SettingsService so LoadContentAsync can restore it
 * later. Every parse and format goes through one fixed format: a comma as the decimal separator
 * and a dot as the group separator, whatever the device culture.
 */
using BraroNix.Forms.Command;
using BraroNix.Logging;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace FENVOVEL.ViewModels
{
    public class WeightConversionViewModel : BaseViewModel
    {
        /// <summary>
        /// With these separators "1.234,5" reads as one thousand two hundred thirty-four and a
        /// half, and 1234.5 is written back the same way.
        /// </summary>
        private static readonly NumberFormatInfo NumberFormatInfo = new NumberFormatInfo
        {
            NumberDecimalSeparator = ",",
            NumberGroupSeparator = "."
        };

        #region Public Properties

        // Commands
        private ICommand _convertInputCommand;
        private ICommand _swapItemCommand;
        private ICommand _changeConversionFromUnitCommand;
        private ICommand _changeConversionToUnitCommand;
        private ICommand _keyDownCommand;
        private ICommand _backSpaceCommand;
        public ICommand ConvertInputCommand
        {
            get => _convertInputCommand; private set
            {
                if (Equals(_convertInputCommand, value))
                    return;
                _convertInputCommand = value;
                OnPropertyChanged(); ;
            }
        }
        public ICommand SwapItemCommand
        {
            get => _swapItemCommand; private set
            {
                if (Equals(_swapItemCommand, value))
                    return;
                _swapItemCommand = value;
                OnPropertyChanged();
            }
        }
        public ICommand ChangeConversionFromUnitCommand
        {
            get => _changeConversionFromUnitCommand; private set
            {
                if (Equals(_changeConversionFromUnitCommand, value))
                    return;
                _changeConversionFromUnitCommand = value;
                OnPropertyChanged();
            }
        }
        public ICommand ChangeConversionToUnitCommand
        {
            get => _changeConversionToUnitCommand; private set
            {
                if (Equals(_changeConversionToUnitCommand, value))
                    return;
                _changeConversionToUnitCommand = value;
                OnPropertyChanged();
            }
        }
        public ICommand KeyDownCommand
        {
            get => _keyDownCommand; private set
            {
                if (Equals(_keyDownCommand, value))
                    return;
                _keyDownCommand = value;
                OnPropertyChanged();
            }
        }
        public ICommand BackSpaceCommand
        {
            get => _backSpaceCommand; private set
            {
                if (Equals(_backSpaceCommand, value))
                    return;
                _backSpaceCommand = value;
                OnPropertyChanged();
            }
        }

        // Items
        private IList<ConversionItem> _conversionItems;
        private ConversionItem _convertFromConversionItem;
        private ConversionItem _convertToConversionItem;
        private string _convertFromInput;
        private string _convertToInput;
        public IList<ConversionItem> ConversionItems
        {
            get => _conversionItems; private set
            {
                if (Equals(ConversionItems, value))
                    return;
                _conversionItems = value;
                OnPropertyChanged();
            }
        }
        public ConversionItem ConvertFromConversionItem
        {
            get => _convertFromConversionItem; private set
            {
                if (Equals(_convertFromConversionItem, value))
                    return;
                _convertFromConversionItem = value;
                OnPropertyChanged();
            }
        }
        public ConversionItem ConvertToConversionItem
        {
            get => _convertToConversionItem; private set
            {
                if (Equals(_convertToConversionItem, value))
                    return;
                _convertToConversionItem = value;
                OnPropertyChanged();
            }
        }
        public string ConvertFromInput
        {
            // The raw incoming text is compared before normalizing, so only text equal to the
            // stored value returns early. Anything else is normalized, stored, announced and
            // converted again, and both keypad edits and swaps pass through here.
            get => _convertFromInput; set
            {
                if (string.Equals(_convertFromInput, value, StringComparison.Ordinal))
                    return;
                // The stored text can differ from what was assigned: "05" is stored as "5", and
                // "1,2," as "1,2".
                _convertFromInput = ProcessConvertFromInput(value);
                OnPropertyChanged();
                ConvertInput();
            }
        }
        public string ConvertToInput
        {
            get => _convertToInput; private set
            {
                // Written only by ConvertInput, SwapItem and the error paths, never by the view.
                if (string.Equals(_convertToInput, value, StringComparison.Ordinal))
                    return;
                _convertToInput = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region -- Overrides --
        public override void Prepare()
        {
            base.Prepare();
            Title = Translate("WeightConversion_Title");
            // The placeholder is filled with Title in TrackViewCreatedEvent, giving "OM01 "
            // followed by the translated title.
            AnalyticsPageName = "OM01 {0}";
            ConvertInputCommand = new Command(ConvertInput);
            SwapItemCommand = new Command(SwapItem);
            ChangeConversionFromUnitCommand = new AsyncCommand(ChangeConversionFromUnit);
            ChangeConversionToUnitCommand = new AsyncCommand(ChangeConversionToUnit);
            KeyDownCommand = new Command<string>(KeyDown);
            BackSpaceCommand = new Command(BackSpace);

            // Assigned to the field so the setter's normalizing and conversion don't run before
            // any units are loaded; the display starts at "0".
            _convertFromInput = "0";
        }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            // Cached data fills the screen first, then the default retrieval runs. Each load that
            // returns data reselects units and reconverts, so the cached values are replaced.
            await LoadContentAsync(RetrievalMode.CacheOnly);
            await LoadContentAsync(RetrievalMode.Default);
        }

        protected override async Task ConnectedAsync()
        {
            await base.ConnectedAsync();
            // After reconnecting, and also on refresh, only network data is requested.
            await LoadContentAsync(RetrievalMode.NetworkOnly);
        }

        protected override async Task RefreshAsync()
        {
            await base.RefreshAsync();
            await LoadContentAsync(RetrievalMode.NetworkOnly);
        }

        protected override void TrackViewCreatedEvent()
        {
            string screenName = string.Format(AnalyticsPageName, Title);
            AnalyticsService.TrackPage(screenName);
        }
        #endregion
        #region -- Private Helpers --
        private async Task LoadContentAsync(RetrievalMode retrievalMode)
        {
            DataResult<ConversionData> conversionData = await DataService.GetConversionDataAsync(retrievalMode);
            // If no data or no weight list comes back, the current items, units and numbers stay
            // as they were.
            if (!conversionData.IsDataAvailable || conversionData.Result?.WeightItems == null)
                return;

            ConversionItems = conversionData.Result.WeightItems;

            string savedFromAbbreviation = SettingsService.SavedFromWeightConversionItem;
            string savedToAbbreviation = SettingsService.SavedToWeightConversionItem;

            //assign default values if no value is assigned currently or if the unit is unknown
            ConversionItem fromItem = !string.IsNullOrEmpty(ConvertFromConversionItem?.Abbreviation) ? ConversionItems.FirstOrDefault(x => x.Abbreviation == ConvertFromConversionItem.Abbreviation) : null;
            if (fromItem == null)
            {
                fromItem = !string.IsNullOrEmpty(savedFromAbbreviation) ? ConversionItems.FirstOrDefault(x => x.Abbreviation == savedFromAbbreviation) : null;
            }

            if (fromItem == null)
            {
                // An empty list falls through to a new ConversionItem, so neither unit is null
                // after a load that returned a list.
                fromItem = ConversionItems.FirstOrDefault(x => x.Abbreviation == "gr") ?? ConversionItems.FirstOrDefault() ?? new ConversionItem();
            }

            ConversionItem toItem = !string.IsNullOrEmpty(ConvertToConversionItem?.Abbreviation) ? ConversionItems.FirstOrDefault(x => x.Abbreviation == ConvertToConversionItem.Abbreviation) : null;
            if (toItem == null)
            {
                toItem = !string.IsNullOrEmpty(savedToAbbreviation) ? ConversionItems.FirstOrDefault(x => x.Abbreviation == savedToAbbreviation) : null;
            }

            if (toItem == null)
            {
                toItem = ConversionItems.FirstOrDefault(x => x.Abbreviation == "kg") ?? ConversionItems.FirstOrDefault() ?? new ConversionItem();
            }
            ConvertFromConversionItem = fromItem;
            ConvertToConversionItem = toItem;

            // The units may have new factors after a reload, so the shown result is recalculated.
            ConvertInput();
        }

        private void SwapItem()
        {
            // There is nothing to swap before the first successful load.
            if (ConvertFromConversionItem == null || ConvertToConversionItem == null)
            {
                return;
            }

            // Save current values
            string fromInput = ConvertFromInput;
            // This assignment goes through ProcessConvertFromInput and runs ConvertInput with the
            // units not yet swapped. That interim result is overwritten on the next line and
            // recalculated below. If the right side showed the out-of-bounds message, the left
            // side becomes "0".
            ConvertFromInput = ConvertToInput;
            ConvertToInput = fromInput;

            //swap item
            ConversionItem fromItem = ConvertFromConversionItem;
            ConvertFromConversionItem = ConvertToConversionItem;
            ConvertToConversionItem = fromItem;

            // Recalculates from the new left value with the swapped factors, so the right side is
            // a fresh result and not just the old left text.
            ConvertInput();

            // Persisting both sides lets the next LoadContentAsync restore the swapped direction.
            SettingsService.SavedFromWeightConversionItem = ConvertFromConversionItem.Abbreviation;
            SettingsService.SavedToWeightConversionItem = ConvertToConversionItem.Abbreviation;

        }

        //Calculation for actual conversion
        private void ConvertInput()
        {
            // Empty text, text starting with a comma and exactly "0" all give "0" without parsing.
            // "0," still passes this check and parses to zero.
            if (!string.IsNullOrEmpty(ConvertFromInput) && ConvertFromInput.IndexOf(",", StringComparison.Ordinal) != 0 && ConvertFromInput != "0")
            {
                try
                {
                    // The value is converted to the base unit and then to the target unit. With
                    // illustrative factors 1000 and 1, "1.500" parses to 1500, and 1500 / 1000 * 1
                    // gives 1.5, shown as "1,5". Results round to three decimals, away from zero.
                    decimal calculatedValue = decimal.Parse(ConvertFromInput, NumberFormatInfo) //Input values before conversion
                        / ConvertFromConversionItem.Factor //Divide to get value in the base unit
                        * ConvertToConversionItem.Factor; //Multiply to get wanted value
                    ConvertToInput = Math.Round(calculatedValue, 3, MidpointRounding.AwayFromZero).ToString("#,##0.###", NumberFormatInfo);  //Rounded value is set
                }
                catch (Exception e)
                {
                    // Any failure, such as a zero factor, a null unit, or a parse or overflow
                    // error, shows the translated message. The input then resets to "1", and the
                    // setter converts again.
                    Logging.Log(LogLevel.Error, $"Exception in VolumeConversionViewModel ConversionCommand: {e?.Message}");
                    ConvertToInput = Translate("CurrencyConversion_Out_Of_Bounds");
                    ConvertFromInput = "1";
                }
            }
            else
            {
                ConvertToInput = "0";
            }
        }

        /// <summary>
        /// The selection page gets the whole list. Its handler replaces the source unit, reconverts
        /// and saves the new abbreviation.
        /// </summary>
        private async Task ChangeConversionFromUnit()
        {
            ConversionUnitSelectionParameters parameter = new ConversionUnitSelectionParameters
            {
                ConversionItems = ConversionItems,
                Type = ConversionType.Weight,
                Handler = obj =>
                {
                    ConvertFromConversionItem = obj;
                    ConvertInput();
                    SettingsService.SavedFromWeightConversionItem = ConvertFromConversionItem.Abbreviation;
                }
            };

            await NavigationService.NavigateAsync<ConversionUnitSelectionViewModel, ConversionUnitSelectionParameters>(parameter, NavigationType.PushModal, true);
        }
        /// <summary>
        /// Same steps as ChangeConversionFromUnit, applied to the target side.
        /// </summary>
        private async Task ChangeConversionToUnit()
        {
            ConversionUnitSelectionParameters parameter = new ConversionUnitSelectionParameters
            {
                ConversionItems = ConversionItems,
                Type = ConversionType.Weight,
                Handler = obj =>
                {
                    ConvertToConversionItem = obj;
                    ConvertInput();
                    SettingsService.SavedToWeightConversionItem = ConvertToConversionItem.Abbreviation;
                }
            };
            await NavigationService.NavigateAsync<ConversionUnitSelectionViewModel, ConversionUnitSelectionParameters>(parameter, NavigationType.PushModal, true);
        }

        private void BackSpace()
        {
            if (!string.IsNullOrEmpty(ConvertFromInput))
            {
                string substr = ConvertFromInput.Remove(ConvertFromInput.Length - 1);
                // Removing the last character of "7" leaves an empty string, which becomes "0".
                // "12,5" becomes "12,", which ProcessConvertFromInput keeps because the comma is
                // last.
                ConvertFromInput = string.IsNullOrEmpty(substr) ? "0" : substr;
            }
        }

        /// <summary>
        /// Counts displayed characters, including group dots and the decimal comma.
        /// </summary>
        private const int MaxCharacterLength = 10;

        private void KeyDown(string input)
        {
            // With 9 characters, one more key gives 10 and is kept whole. At 10 characters the
            // next key makes 11, which is cut back to the first 10, so further keys have no
            // effect.
            if ((ConvertFromInput + input).Count() >= MaxCharacterLength)
            {
                ConvertFromInput = (ConvertFromInput + input).Substring(0, MaxCharacterLength);
            }
            else
            {
                ConvertFromInput += input;
            }
        }

        /// <summary>
        /// Returns the text to store for a requested input. The rules apply in order, and the first
        /// one that matches decides.
        /// </summary>
        private string ProcessConvertFromInput(string convertFromInput)
        {
            // Zero-like text and the out-of-bounds message all collapse to "0". This also clears
            // the message when it arrives through a swap.
            if (string.IsNullOrEmpty(convertFromInput) || convertFromInput == "0" || convertFromInput == "00" || convertFromInput == "0,000" || convertFromInput == Translate("CurrencyConversion_Out_Of_Bounds"))
            {
                return "0";
            }

            // A second comma removes the last character, so "1,2," becomes "1,2".
            if (convertFromInput.Count(x => x == ',') > 1)
            {
                return convertFromInput.Remove(convertFromInput.Count() - 1);
            }

            // A lone comma becomes "0,".
            if (convertFromInput == ",")
            {
                return "0,";
            }

            // Text with up to three decimals is kept exactly as typed, so partial entries such as
            // "3," or "3,50" keep the trailing comma and zeros that formatting would drop. Entries
            // up to five characters starting with "0," are also kept.
            if ((convertFromInput.StartsWith("0,") && convertFromInput.Count() <= 5)
                || (convertFromInput.IndexOf(",", StringComparison.Ordinal) != -1 && convertFromInput.IndexOf(",", StringComparison.Ordinal) == convertFromInput.Count() - 1)
                || (convertFromInput.IndexOf(",", StringComparison.Ordinal) != -1 && convertFromInput.IndexOf(",", StringComparison.Ordinal) == convertFromInput.Count() - 2)
                || (convertFromInput.IndexOf(",", StringComparison.Ordinal) != -1 && convertFromInput.IndexOf(",", StringComparison.Ordinal) == convertFromInput.Count() - 3)
                || (convertFromInput.IndexOf(",", StringComparison.Ordinal) != -1 && convertFromInput.IndexOf(",", StringComparison.Ordinal) == convertFromInput.Count() - 4))
            {
                return convertFromInput;
            }

            // A fourth decimal is cut off: in "12,3456" the comma at index 2 is below 7 - 4, so
            // the text becomes "12,345".
            if (convertFromInput.IndexOf(",", StringComparison.Ordinal) != -1
                && convertFromInput.IndexOf(",", StringComparison.Ordinal) < convertFromInput.Count() - 4)
            {
                return convertFromInput.Remove(convertFromInput.Count() - 1);
            }
            try
            {
                // Whole numbers lose their leading zeros and are regrouped, so "05" becomes "5"
                // and "1234" becomes "1.234".
                decimal calculatedValue = Math.Round(decimal.Parse(convertFromInput.TrimStart('0'), NumberFormatInfo), 3, MidpointRounding.AwayFromZero);
                return calculatedValue.ToString("#,##0.###", NumberFormatInfo);
            }
            catch (Exception e)
            {
                Logging.Log(LogLevel.Error, $"Exception in VolumeConversionViewModel ProcessConvertFromInput: {e?.Message}");
                // Shows the message and stores "1". The setter's following ConvertInput then
                // recalculates the right side from "1".
                ConvertToInput = Translate("CurrencyConversion_Out_Of_Bounds");
                return "1";
            }
        }

        #endregion
    }
}
