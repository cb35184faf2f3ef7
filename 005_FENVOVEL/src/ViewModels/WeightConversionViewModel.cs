/*
 * Converts a weight typed on an on-screen keypad from one unit to another, using the factors of
 * two ConversionItem entries picked from a list that DataService supplies. KeyDown and BackSpace
 * edit ConvertFromInput, whose setter normalises the text through ProcessConvertFromInput and then
 * runs ConvertInput, which writes the formatted result into ConvertToInput. LoadContentAsync
 * replaces the list and re-picks both units, first from cache and then by the default retrieval
 * mode. Unit changes and swaps go through the same ConvertInput path and store the chosen
 * abbreviations in SettingsService. All parsing and output uses a comma as decimal separator and a
 * dot as group separator.
 */
using System.Globalization;
using System.Windows.Input;
using BraroNix.Forms.Command;
using BraroNix.Logging;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.ViewModels
{
    /// <summary>
    /// Weight conversion view model
    /// </summary>
    public class WeightConversionViewModel : BaseViewModel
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
        /// KeyDown cuts the current text plus the new key to this many characters before the setter
        /// normalises it.
        /// </summary>
        private const int MaxCharacterLength = 10;
        /// <summary>
        /// Shared by every parse and format call, so results do not depend on the device culture;
        /// e.g. 1234.5 with "#,##0.###" formats as "1.234,5".
        /// </summary>
        private static readonly NumberFormatInfo NumberFormatInfo = new NumberFormatInfo()
        {
            NumberDecimalSeparator = ",",
            NumberGroupSeparator = "."
        };

        public ICommand ConvertInputCommand
        {
            get => _convertInputCommand;
            private set
            {
                _convertInputCommand = value;
                OnPropertyChanged(nameof(ConvertInputCommand));
            }
        }

        public ICommand SwapItemCommand
        {
            get => _swapItemCommand;
            private set
            {
                _swapItemCommand = value;
                OnPropertyChanged(nameof(SwapItemCommand));
            }
        }

        public ICommand ChangeConversionFromUnitCommand
        {
            get => _changeConversionFromUnitCommand;
            private set
            {
                _changeConversionFromUnitCommand = value;
                OnPropertyChanged(nameof(ChangeConversionFromUnitCommand));
            }
        }

        public ICommand ChangeConversionToUnitCommand
        {
            get => _changeConversionToUnitCommand;
            private set
            {
                _changeConversionToUnitCommand = value;
                OnPropertyChanged(nameof(ChangeConversionToUnitCommand));
            }
        }

        public ICommand KeyDownCommand
        {
            get => _keyDownCommand;
            private set
            {
                _keyDownCommand = value;
                OnPropertyChanged(nameof(KeyDownCommand));
            }
        }

        public ICommand BackSpaceCommand
        {
            get => _backSpaceCommand;
            private set
            {
                _backSpaceCommand = value;
                OnPropertyChanged(nameof(BackSpaceCommand));
            }
        }

        public IList<ConversionItem> ConversionItems
        {
            get => _conversionItems;
            private set
            {
                _conversionItems = value;
                OnPropertyChanged(nameof(ConversionItems));
            }
        }

        public ConversionItem ConvertFromConversionItem
        {
            get => _convertFromConversionItem;
            private set
            {
                _convertFromConversionItem = value;
                OnPropertyChanged(nameof(ConvertFromConversionItem));
            }
        }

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
        /// Every assignment, including those from KeyDown, BackSpace and SwapItem, is normalised
        /// and then reconverts; code that writes _convertFromInput directly skips both steps.
        /// </summary>
        public string ConvertFromInput
        {
            get => _convertFromInput;
            set
            {
                _convertFromInput = ProcessConvertFromInput(value);
                OnPropertyChanged(nameof(ConvertFromInput));
                ConvertInput();
            }
        }

        /// <summary>
        /// Set by ConvertInput and SwapItem; the view only reads it.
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

        public override void Prepare()
        {
            base.Prepare();

            Title = Translate("WeightConversion_Title");
            // A format string; TrackViewCreatedEvent fills {0} with the translated Title.
            AnalyticsPageName = "OM01 {0}";

            ConvertInputCommand = new Command(ConvertInput);
            SwapItemCommand = new Command(SwapItem);
            ChangeConversionFromUnitCommand = new AsyncCommand(ChangeConversionFromUnit);
            ChangeConversionToUnitCommand = new AsyncCommand(ChangeConversionToUnit);
            KeyDownCommand = new Command<string>(KeyDown);
            BackSpaceCommand = new Command(BackSpace);
            // Seeded through the field so no conversion runs before any units are loaded.
            _convertFromInput = "0";
        }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // Cached items are shown first; the default load can then replace them, and each load
            // that yields weight items re-picks the units and reconverts.
            await LoadContentAsync(RetrievalMode.CacheOnly);

            await LoadContentAsync(RetrievalMode.Default);
        }

        protected override async Task ConnectedAsync()
        {
            await base.ConnectedAsync();

            // A restored connection forces a network load, which refreshes the list and keeps the
            // current units if their abbreviations still exist.
            await LoadContentAsync(RetrievalMode.NetworkOnly);
        }

        protected override async Task RefreshAsync()
        {
            await base.RefreshAsync();

            await LoadContentAsync(RetrievalMode.NetworkOnly);
        }

        protected override void TrackViewCreatedEvent()
        {
            var pagename = string.Format(AnalyticsPageName, Title);
            AnalyticsService.TrackPage(pagename);
        }

        #region General
        /// <summary>
        /// Load the content of the current View Model
        /// </summary>
        /// <param name="retrievalMode"><see cref="RetrievalMode"/></param>
        private async Task LoadContentAsync(RetrievalMode retrievalMode)
        {
            // If nothing is available or there are no weight items, the current list, units and
            // values stay as they are.
            var conversionDataResult = await DataService.GetConversionDataAsync(retrievalMode);
            if (!conversionDataResult.IsDataAvailable || conversionDataResult.Result?.WeightItems == null)
            {
                return;
            }

            ConversionItems = conversionDataResult.Result.WeightItems;

            // Each unit is picked in this order: the item matching the currently selected
            // abbreviation, then the abbreviation saved in settings, then "gr" for the source or
            // "kg" for the target, then the first item, and a new ConversionItem if the list is
            // empty. Matching by abbreviation makes both selections point at instances from the
            // new list.
            var savedFromAbbreviation = SettingsService.SavedFromWeightConversionItem;
            var savedToAbbreviation = SettingsService.SavedToWeightConversionItem;

            // get current conversion items from the new list
            var currentFromInput = !string.IsNullOrEmpty(ConvertFromConversionItem?.Abbreviation) ? ConversionItems.FirstOrDefault(x => x.Abbreviation == ConvertFromConversionItem.Abbreviation) : null;
            currentFromInput ??= !string.IsNullOrEmpty(savedFromAbbreviation) ? ConversionItems.FirstOrDefault(x => x.Abbreviation == savedFromAbbreviation) : null;
            currentFromInput ??= ConversionItems.FirstOrDefault(x => x.Abbreviation == "gr") ?? ConversionItems.FirstOrDefault() ?? new ConversionItem();

            var currentToInput = !string.IsNullOrEmpty(ConvertToConversionItem?.Abbreviation) ? ConversionItems.FirstOrDefault(x => x.Abbreviation == ConvertToConversionItem.Abbreviation) : null;
            currentToInput ??= !string.IsNullOrEmpty(savedToAbbreviation) ? ConversionItems.FirstOrDefault(x => x.Abbreviation == savedToAbbreviation) : null;
            currentToInput ??= ConversionItems.FirstOrDefault(x => x.Abbreviation == "kg") ?? ConversionItems.FirstOrDefault() ?? new ConversionItem();

            ConvertFromConversionItem = currentFromInput;
            ConvertToConversionItem = currentToInput;

            // Recomputes the output with the factors of the newly picked items.
            ConvertInput();
        }

        private void SwapItem()
        {
            // Both units are needed, because their abbreviations are saved at the end.
            if (ConvertFromConversionItem == null || ConvertToConversionItem == null)
            {
                return;
            }

            // Both texts are read before either is written, because setting ConvertFromInput
            // reruns ConvertInput and overwrites ConvertToInput.
            var from = ConvertFromInput;
            var to = ConvertToInput;

            // The old output goes through ProcessConvertFromInput; a formatted value such as
            // "1.234,5" has its comma second from the end and is kept as is.
            ConvertFromInput = to;
            ConvertToInput = from;

            var fromItem = ConvertFromConversionItem;
            var toItem = ConvertToConversionItem;

            ConvertFromConversionItem = toItem;
            ConvertToConversionItem = fromItem;

            // Recomputes the target value with the swapped units, replacing the old input text
            // written just above.
            ConvertInput();

            // Persisting the swapped pair lets the next LoadContentAsync restore it.
            SettingsService.SavedFromWeightConversionItem = ConvertFromConversionItem.Abbreviation;
            SettingsService.SavedToWeightConversionItem = ConvertToConversionItem.Abbreviation;
        }

        /// <summary>
        /// Computes input / fromFactor * toFactor, rounded to three decimals away from zero; e.g.
        /// "1.500" with factors 1000 and 1 gives 1.5, shown as "1,5".
        /// </summary>
        private void ConvertInput()
        {
            // Empty text, text that starts with a comma and exactly "0" show "0" without parsing;
            // text such as "0,5" still converts.
            if (!string.IsNullOrEmpty(ConvertFromInput) && ConvertFromInput.IndexOf(",") != 0 && ConvertFromInput != "0")
            {
                try
                {
                    var toConvert = decimal.Parse(ConvertFromInput, NumberFormatInfo);
                    var output = toConvert / ConvertFromConversionItem.Factor * ConvertToConversionItem.Factor;

                    ConvertToInput = Math.Round(output, 3, MidpointRounding.AwayFromZero).ToString("#,##0.###", NumberFormatInfo);
                }
                catch (Exception e)
                {
                    // Any exception from parsing or the arithmetic, such as an overflow or a zero
                    // factor, logs the message and shows the translated out-of-bounds text.
                    Logging.Log(LogLevel.Error, "Exception in VolumeConversionViewModel ConversionCommand: " + e?.Message, "");
                    ConvertToInput = Translate("CurrencyConversion_Out_Of_Bounds");
                    // Resets the amount on the field, so the conversion does not run again.
                    _convertFromInput = "1";
                    // Tells the view about the reset value, because the backing field was written
                    // directly.
                    OnPropertyChanged(nameof(ConvertFromInput));
                }
            }
            else
            {
                ConvertToInput = "0";
            }
        }

        /// <summary>
        /// Opens the unit picker modally with the current list; when an item is chosen, the handler
        /// sets it as the source unit, reconverts and saves its abbreviation.
        /// </summary>
        private async Task ChangeConversionFromUnit()
        {
            var conversionUnitSelectionParameters = new ConversionUnitSelectionParameters
            {
                ConversionItems = ConversionItems,
                Type = ConversionType.Weight,
                Handler = new Action<ConversionItem>(obj =>
                {
                    ConvertFromConversionItem = obj;
                    ConvertInput();
                    // Reads Abbreviation, so the picker must hand back a non-null item.
                    SettingsService.SavedFromWeightConversionItem = ConvertFromConversionItem.Abbreviation;
                }),
            };

            await NavigationService.NavigateAsync<ConversionUnitSelectionViewModel, ConversionUnitSelectionParameters>(conversionUnitSelectionParameters, NavigationType.PushModal);
        }

        /// <summary>
        /// Same flow as the source picker, but it sets and saves the target unit.
        /// </summary>
        private async Task ChangeConversionToUnit()
        {
            var conversionUnitSelectionParameters = new ConversionUnitSelectionParameters
            {
                ConversionItems = ConversionItems,
                Type = ConversionType.Weight,
                Handler = new Action<ConversionItem>(obj =>
                {
                    ConvertToConversionItem = obj;
                    ConvertInput();
                    SettingsService.SavedToWeightConversionItem = ConvertToConversionItem.Abbreviation;
                }),
            };

            await NavigationService.NavigateAsync<ConversionUnitSelectionViewModel, ConversionUnitSelectionParameters>(conversionUnitSelectionParameters, NavigationType.PushModal);
        }

        /// <summary>
        /// Drops the last character and stores the rest through the setter; e.g. "12,5" becomes
        /// "12,", which is kept as typed, and "7" becomes "0".
        /// </summary>
        private void BackSpace()
        {
            if (!string.IsNullOrEmpty(ConvertFromInput))
            {
                var from = ConvertFromInput.Remove(ConvertFromInput.Count() - 1);

                ConvertFromInput = string.IsNullOrEmpty(from) ? "0" : from;
            }
        }

        /// <summary>
        /// Appends the key text, or cuts the combined text to its first MaxCharacterLength
        /// characters once it reaches that length; e.g. "1.234,56" plus "7" gives "1.234,567" (9
        /// characters) and is appended unchanged.
        /// </summary>
        private void KeyDown(string input)
        {
            if ((ConvertFromInput + input).Count() >= MaxCharacterLength)
            {
                ConvertFromInput = (ConvertFromInput + input)[..MaxCharacterLength];
            }
            else
            {
                ConvertFromInput += input;
            }
        }

        /// <summary>
        /// Normalises raw keypad text: collapses zero forms, allows only one comma, keeps a
        /// trailing comma and up to three typed decimals as typed, drops keys past the third decimal,
        /// and otherwise reformats the number.
        /// </summary>
        private string ProcessConvertFromInput(string convertFromInput)
        {
            // Empty text, these zero forms and the out-of-bounds text, which SwapItem can move
            // into this field, all become "0".
            if (string.IsNullOrEmpty(convertFromInput) || convertFromInput == "0"  || convertFromInput == "00" || convertFromInput == "0,000" || convertFromInput == Translate("CurrencyConversion_Out_Of_Bounds"))
            {
                return "0";
            }

            // A second comma drops the last character, which is normally the comma that KeyDown
            // just appended.
            if (convertFromInput.Count(x => x == ',') > 1)
            {
                return convertFromInput.Remove(convertFromInput.Count() - 1);
            }

            // Keeps a leading comma out of the stored text, since ConvertInput treats such text as
            // zero.
            if (convertFromInput == ",")
            {
                return "0,";
            }

            // Text of at most five characters that starts with "0," (e.g. "0,05") skips all the
            // checks below and is returned as typed, so values under one can be entered digit by
            // digit.
            if (!convertFromInput.StartsWith("0,") || convertFromInput.Count() > 5)
            {
                // A comma in one of the last four positions is kept as typed, so "12," and "12,000"
                // are not reformatted into "12".
                if (convertFromInput.IndexOf(",") == -1 || convertFromInput.IndexOf(",") != convertFromInput.Count() - 1)
                {
                    if (convertFromInput.IndexOf(",") == -1 || convertFromInput.IndexOf(",") != convertFromInput.Count() - 2)
                    {
                        if (convertFromInput.IndexOf(",") == -1 || convertFromInput.IndexOf(",") < convertFromInput.Count() - 4)
                        {
                            // Reached only with more than three decimals, so the last key is
                            // dropped; e.g. "1,2345" has its comma at index 1, below 6 - 4 = 2,
                            // and becomes "1,234".
                            if (convertFromInput.IndexOf(",") != -1 && convertFromInput.IndexOf(",") < convertFromInput.Count() - 4)
                            {
                                return convertFromInput.Remove(convertFromInput.Count() - 1);
                            }

                            try
                            {
                                // Leading zeros are stripped before parsing and group dots are
                                // added on output; e.g. "012345" becomes "12.345".
                                var trimmedInput = convertFromInput.TrimStart('0');
                                var conversion = decimal.Parse(trimmedInput, NumberFormatInfo);

                                return Math.Round(conversion, 3, MidpointRounding.AwayFromZero).ToString("#,##0.###", NumberFormatInfo);
                            }
                            catch (Exception e)
                            {
                                // The returned "1" becomes the input, and the setter's
                                // ConvertInput then converts it.
                                Logging.Log(LogLevel.Error, "Exception in VolumeConversionViewModel ProcessConvertFromInput: " + e?.Message, "");
                                ConvertToInput = Translate("CurrencyConversion_Out_Of_Bounds");
                                return "1";
                            }
                        }
                    }
                }
            }

            // Reached for text kept as typed: text with a trailing comma or with one to three
            // decimals, or a short "0," value.
            return convertFromInput;
        }
        #endregion
    }
}
