/*
 * View model for a volume unit converter driven by an on-screen keypad. Key presses build
 * ConvertFromInput, a comma-decimal string that its setter normalises through
 * ProcessConvertFromInput before calling ConvertInput. ConvertInput divides the parsed amount by
 * the source unit's Factor and multiplies it by the target unit's Factor. Unit lists come from
 * DataService, first cache-only and then in default mode, and are reloaded network-only on
 * reconnect or refresh. Unit choices are made on a modal selection page through a callback and
 * stored as abbreviations in SettingsService. Prepare must run before any command is used, because
 * it creates the commands and seeds the input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Enums;
using FENVOVEL.Views;
using BraroNix.Forms.Command;
using BraroNix.Logging;
using Xamarin.Forms;

namespace FENVOVEL.ViewModels
{
    public class VolumeConversionViewModel : BaseViewModel
    {
        #region Field(s)

        /// <summary>
        /// Comma is the decimal separator and dot the group separator, for both parsing and output.
        /// With decimal.Parse's default Number style, "1.234,5" reads as 1234.5, and 1234.5 formats
        /// back as "1.234,5".
        /// </summary>
        private readonly static NumberFormatInfo NumberFormatInfo = new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSeparator = "." };

        #endregion /Field(s)

        #region Command(s)

        /// <summary>
        /// Each command property has a private setter that only raises PropertyChanged when the
        /// instance changes; the commands are assigned once, in Prepare.
        /// </summary>
        ICommand _convertInputCommand;
        public ICommand ConvertInputCommand
        {
            get => _convertInputCommand;
            private set
            {
                if (object.Equals(_convertInputCommand, value))
                    return;

                _convertInputCommand = value;
                OnPropertyChanged();
            }
        }

        ICommand _swapItemCommand;
        public ICommand SwapItemCommand
        {
            get => _swapItemCommand;
            private set
            {
                if (object.Equals(_swapItemCommand, value))
                    return;

                _swapItemCommand = value;
                OnPropertyChanged();
            }
        }

        ICommand _changeConversionFromUnitCommand;
        public ICommand ChangeConversionFromUnitCommand
        {
            get => _changeConversionFromUnitCommand;
            private set
            {
                if (object.Equals(_changeConversionFromUnitCommand, value))
                    return;

                _changeConversionFromUnitCommand = value;
                OnPropertyChanged();
            }
        }

        ICommand _changeConversionToUnitCommand;
        public ICommand ChangeConversionToUnitCommand
        {
            get => _changeConversionToUnitCommand;
            private set
            {
                if (object.Equals(_changeConversionToUnitCommand, value))
                    return;

                _changeConversionToUnitCommand = value;
                OnPropertyChanged();
            }
        }

        ICommand _keyDownCommand;
        public ICommand KeyDownCommand
        {
            get => _keyDownCommand;
            private set
            {
                if (object.Equals(_keyDownCommand, value))
                    return;

                _keyDownCommand = value;
                OnPropertyChanged();
            }
        }

        ICommand _backSpaceCommand;
        public ICommand BackSpaceCommand
        {
            get => _backSpaceCommand;
            private set
            {
                if (object.Equals(_backSpaceCommand, value))
                    return;

                _backSpaceCommand = value;
                OnPropertyChanged();
            }
        }
        #endregion /Command(s)

        #region Property(s)

        /// <summary>
        /// Holds the volume items from the latest successful load and is handed unchanged to the
        /// unit selection page.
        /// </summary>
        IList<ConversionItem> _conversionItems;
        public IList<ConversionItem> ConversionItems
        {
            get => _conversionItems;
            private set
            {
                if (object.Equals(ConversionItems, value))
                    return;

                _conversionItems = value;
                OnPropertyChanged();
            }
        }

        ConversionItem _convertFromConversionItem;
        public ConversionItem ConvertFromConversionItem
        {
            get => _convertFromConversionItem;
            private set
            {
                if (object.Equals(_convertFromConversionItem, value))
                    return;

                _convertFromConversionItem = value;
                OnPropertyChanged();
            }
        }

        ConversionItem _convertToConversionItem;
        public ConversionItem ConvertToConversionItem
        {
            get => _convertToConversionItem;
            private set
            {
                if (object.Equals(_convertToConversionItem, value))
                    return;

                _convertToConversionItem = value;
                OnPropertyChanged();
            }
        }

        string _convertFromInput;
        public string ConvertFromInput
        {
            get => _convertFromInput;
            // The early-return check compares the raw incoming value, not its processed form, so a
            // value that normalises to the current text still triggers a notification and a new
            // conversion.
            set
            {
                if (string.Equals(_convertFromInput, value, StringComparison.Ordinal))
                    return;

                // The stored text is the normalised form, so bindings read back something
                // different from what was written, e.g. "," becomes "0,".
                _convertFromInput = ProcessConvertFromInput(value);
                OnPropertyChanged();

                ConvertInput();
            }
        }

        string _convertToInput;
        public string ConvertToInput
        {
            get => _convertToInput;
            // Written only by ConvertInput, SwapItem and the parse-failure path of
            // ProcessConvertFromInput.
            private set
            {
                if (string.Equals(_convertToInput, value, StringComparison.Ordinal))
                    return;

                _convertToInput = value;
                OnPropertyChanged();
            }
        }

        #endregion /Property(s)

        #region Method(s)

        public override void Prepare()
        {
            base.Prepare();

            Title = Translate("VolumeConversion_Title");
            AnalyticsPageName = "OM01 {0}";

            ConvertInputCommand = new Command(ConvertInput);
            SwapItemCommand = new Command(SwapItem);
            ChangeConversionFromUnitCommand = new AsyncCommand(ChangeConversionFromUnit);
            ChangeConversionToUnitCommand = new AsyncCommand(ChangeConversionToUnit);
            KeyDownCommand = new Command<string>(KeyDown);
            BackSpaceCommand = new Command(BackSpace);
            // Written straight to the backing field, so no normalisation, notification or
            // conversion runs before any units are loaded.
            _convertFromInput = "0";
        }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // The cache-only pass runs first, so cached units, if any, are in place before the
            // default retrieval loads again and overwrites them.
            await LoadContentAsync(RetrievalMode.CacheOnly);
            await LoadContentAsync(RetrievalMode.Default);
        }

        protected async override Task ConnectedAsync()
        {
            await base.ConnectedAsync();

            // Reconnecting reloads from the network; the current unit selection survives if its
            // abbreviation still exists.
            await LoadContentAsync(RetrievalMode.NetworkOnly);
        }

        protected async override Task RefreshAsync()
        {
            await base.RefreshAsync();

            await LoadContentAsync(RetrievalMode.NetworkOnly);
        }

        protected override void TrackViewCreatedEvent()
        {
            // The page name template is filled with the translated title before tracking.
            var pageTitle = string.Format(AnalyticsPageName, Title);
            AnalyticsService.TrackPage(pageTitle);
        }

        #endregion /Method(s)

        private async Task LoadContentAsync (RetrievalMode retrievalMode)
        {
            var response = await DataService.GetConversionDataAsync(retrievalMode);
            // Missing data or a missing volume list leaves the current items, units and output as
            // they are.
            if (!response.IsDataAvailable || response.Result?.VolumeItems == null)
            {
                return;
            }

            ConversionItems = response.Result.VolumeItems;

            var savedFromAbbreviation = SettingsService.SavedFromVolumeConversionItem;
            var savedToAbbreviation = SettingsService.SavedToVolumeConversionItem;

            // Units are matched by abbreviation, so after a reload the selection points at the new
            // list's instances. If the abbreviation is absent, the saved setting is tried next.
            var from = !string.IsNullOrEmpty(ConvertFromConversionItem?.Abbreviation)
                ? ConversionItems.FirstOrDefault(x => x.Abbreviation == ConvertFromConversionItem.Abbreviation)
                : null;

            if (from == null)
            {
                from = !string.IsNullOrEmpty(savedFromAbbreviation)
                    ? ConversionItems.FirstOrDefault(x => x.Abbreviation == savedFromAbbreviation)
                    : null;
            }

            if (from == null)
            {
            // Final fallback chain: the item with abbreviation "l", then the first item, then a
            // new empty ConversionItem when the list is empty.
            from = ConversionItems.FirstOrDefault(x => x.Abbreviation == "l") ??
                    ConversionItems.FirstOrDefault() ??
                    new ConversionItem();
            }

            var to = !string.IsNullOrEmpty(ConvertToConversionItem?.Abbreviation)
                ? ConversionItems.FirstOrDefault(x => x.Abbreviation == ConvertToConversionItem.Abbreviation)
                : null;

            if (to == null)
            {
                to = !string.IsNullOrEmpty(savedToAbbreviation)
                    ? ConversionItems.FirstOrDefault(x => x.Abbreviation == savedToAbbreviation)
                    : null;
            }

            if (to == null)
            {
            // Same chain for the target unit, preferring "us.gal".
            to = ConversionItems.FirstOrDefault(x => x.Abbreviation == "us.gal") ??
                    ConversionItems.FirstOrDefault() ??
                    new ConversionItem();
            }

            // Both units are set before converting, so the output is computed from the resolved
            // pair.
            ConvertFromConversionItem = from;
            ConvertToConversionItem = to;
            ConvertInput();
        }

        void SwapItem ()
        {
            var tempConvertFromInput = ConvertFromInput;
            // Assigning through the public setter normalises the old output and runs one
            // conversion with the old, unswapped units. That intermediate result is then
            // overwritten by the old input text on the next line.
            ConvertFromInput = ConvertToInput;
            ConvertToInput = tempConvertFromInput;

            var tempConvertFromConversionItem = ConvertFromConversionItem;
            ConvertFromConversionItem = ConvertToConversionItem;
            ConvertToConversionItem = tempConvertFromConversionItem;

            // Recomputes with the swapped units. For example, input "1" giving "0,2642" becomes
            // input "0,2642", which is kept as typed because it starts with "0," and has six
            // characters, and is then converted back the other way.
            ConvertInput();

            // The swap is persisted only when both units exist.
            if (ConvertFromConversionItem == null || ConvertToConversionItem == null)
            {
                return;
            }

            SettingsService.SavedFromVolumeConversionItem = ConvertFromConversionItem.Abbreviation;
            SettingsService.SavedToVolumeConversionItem = ConvertToConversionItem.Abbreviation;
        }

        void ConvertInput ()
        {
            // Empty input, input starting with a comma, or exactly "0" shows "0" without parsing.
            if (!string.IsNullOrEmpty(ConvertFromInput) && ConvertFromInput.IndexOf(",") != 0 && ConvertFromInput != "0")
            {
                try
                {
                    // Example: "1.500" parses as 1500. With a from factor of 1000 and a to factor
                    // of 1, that gives 1,5, which is rounded half away from zero to four decimals
                    // and printed as "1,5".
                    var output = decimal.Parse(ConvertFromInput, NumberFormatInfo) / ConvertFromConversionItem.Factor * ConvertToConversionItem.Factor;
                    ConvertToInput = Math.Round(output, 4, MidpointRounding.AwayFromZero).ToString("#,##0.####", NumberFormatInfo);
                }
                catch (Exception ex)
                {
                    // Reached on parse failure, division by a zero Factor, or a null unit.
                    Logging.Log(LogLevel.Warning, $"Exception in VolumeConversionViewModel ConversionCommand: {ex?.Message}");
                    ConvertToInput = Translate("CurrencyConversion_Out_Of_Bounds");
                    // Setting "1" re-enters ConvertInput through the setter, so the out-of-bounds
                    // text stays only if that second conversion also fails. If the input is
                    // already "1", the setter returns early and the message remains.
                    ConvertFromInput = "1";
                }
            }
            else
            {
                ConvertToInput = "0";
            }
        }

        async Task ChangeConversionFromUnit ()
        {
            // The selection page receives the full list. When an item is picked, the handler
            // replaces the source unit, converts again and saves its abbreviation.
            var parameters = new ConversionUnitSelectionParameters
            {
                ConversionItems = ConversionItems,
                Type = ConversionType.Volume,
                Handler = new Action<ConversionItem>(obj =>
                {
                    ConvertFromConversionItem = obj;
                    ConvertInput();

                    SettingsService.SavedFromVolumeConversionItem = ConvertFromConversionItem.Abbreviation;
                })
            };

            await NavigationService.NavigateAsync<ConversionUnitSelectionViewModel, ConversionUnitSelectionParameters>(parameters, NavigationType.PushModal, true, true);
        }

        async Task ChangeConversionToUnit ()
        {
            // Mirrors ChangeConversionFromUnit for the target unit and its saved setting.
            var parameters = new ConversionUnitSelectionParameters
            {
                ConversionItems = ConversionItems,
                Type = ConversionType.Volume,
                Handler = new Action<ConversionItem>(obj =>
                {
                    ConvertToConversionItem = obj;
                    ConvertInput();

                    SettingsService.SavedToVolumeConversionItem = ConvertToConversionItem.Abbreviation;
                })
            };

            await NavigationService.NavigateAsync<ConversionUnitSelectionViewModel, ConversionUnitSelectionParameters>(parameters, NavigationType.PushModal, true, true);
        }

        void BackSpace ()
        {
            // Drops the last character and sends the result through the setter. "5" becomes "" and
            // is stored as "0"; "12,5" becomes "12,", which is kept because of its trailing comma.
            if (!string.IsNullOrEmpty(ConvertFromInput))
            {
                var temp = (ConvertFromInput).Remove(ConvertFromInput.Length - 1);
                ConvertFromInput = string.IsNullOrEmpty(temp) ? "0" : temp;
            }
        }

        private const int MaxCharacterLength = 10;
        void KeyDown (string input)
        {
            // The length counts the group dots that normalisation inserts. Once the appended text
            // reaches 10 characters it is cut to its first 10, so further keys at that length are
            // discarded.
            if ((ConvertFromInput + input).Count() >= MaxCharacterLength)
            {
                ConvertFromInput = (ConvertFromInput + input).Substring(0, MaxCharacterLength);
            }
            else
            {
                ConvertFromInput += input;
            }
        }

        string ProcessConvertFromInput (string convertFromInput)
        {
            // The out-of-bounds message is mapped to "0", so after a swap moves it into the input,
            // the input resets instead of failing to parse.
            if (string.IsNullOrEmpty(convertFromInput) ||
                convertFromInput == "0" ||
                convertFromInput == "00" ||
                convertFromInput == "0,000" ||
                convertFromInput == Translate("CurrencyConversion_Out_Of_Bounds"))
            {
                return "0";
            }
            else if (convertFromInput.Count(x => x == ',') > 1)
            {
                return convertFromInput.Remove(convertFromInput.Count() - 1);
            }
            else if (convertFromInput == ",")
            {
                return "0,";
            }
            else if ((convertFromInput.StartsWith("0,") && convertFromInput.Count() <= 6) ||
                        (convertFromInput.IndexOf(",") != -1 && convertFromInput.IndexOf(",") == convertFromInput.Count() - 1) ||
                        (convertFromInput.IndexOf(",") != -1 && convertFromInput.IndexOf(",") == convertFromInput.Count() - 2) ||
                        (convertFromInput.IndexOf(",") != -1 && convertFromInput.IndexOf(",") == convertFromInput.Count() - 3) ||
                        (convertFromInput.IndexOf(",") != -1 && convertFromInput.IndexOf(",") == convertFromInput.Count() - 4) ||
                        (convertFromInput.IndexOf(",") != -1 && convertFromInput.IndexOf(",") == convertFromInput.Count() - 5))
            {
                return convertFromInput;
            }
            else if (convertFromInput.IndexOf(",") != -1 &&
                        convertFromInput.IndexOf(",") < convertFromInput.Count() - 5)
            {
                return convertFromInput.Remove(convertFromInput.Count() - 1);
            }
            else
            {
                // Only input without a comma reaches this branch, so rounding to four decimals
                // does not change the value here.
                try
                {
                    // Leading zeros are trimmed, and the number is reformatted with grouping and
                    // at most four decimals. For example, "12345" becomes "12.345".
                    var firstConvertInput = decimal.Parse(convertFromInput.TrimStart('0'), NumberFormatInfo);
                    var convertInputRounded = Math.Round(firstConvertInput, 4, MidpointRounding.AwayFromZero);
                    return convertInputRounded.ToString("#,##0.####", NumberFormatInfo);
                }
                catch (Exception ex)
                {
                    Logging.Log(LogLevel.Warning, $"Exception in VolumeConversionViewModel ProcessConvertFromInput: {ex?.Message}");
                    // Parsing fails when, for example, trimming leaves an empty string. The
                    // message set here can be replaced at once by the conversion the setter runs
                    // on the returned "1".
                    ConvertToInput = Translate("CurrencyConversion_Out_Of_Bounds");
                    return "1";
                }
            }
        }
    }
}
