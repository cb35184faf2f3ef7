/*
 * Drives a currency converter screen. The user builds an amount with the keypad commands, each
 * changed value passes through ProcessConvertFromInput in the ConvertFromInput setter, and
 * ConvertInput then writes the converted amount to ConvertToInput. Amounts are parsed and
 * displayed with a comma as the decimal separator and a period as the group separator. Prepare
 * must run first, because it creates the commands and seeds the input with "0". InitializeAsync,
 * ConnectedAsync and RefreshAsync load rates through LoadContentAsync, which picks the From and To
 * items from the current selection, the saved abbreviations and fallbacks. Swapping units or
 * choosing one on the modal selection page recomputes the output and stores the abbreviations in
 * SettingsService.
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
using Microsoft.Maui.Controls;

namespace FENVOVEL.ViewModels
{
	public class CurrencyConversionViewModel : BaseViewModel
	{
		#region Constants

		/// <summary>
		/// Cap on the typed input in KeyDown. For example, "123456789" plus "5" reaches 10
		/// characters and is cut to its first 10, so any further keys are dropped.
		/// </summary>
		private const int MaxCharacterLength = 10;

		#endregion

		#region Members

		/// <summary>
		/// Shared by every parse and format call here, so "1.234,5" parses as 1234.5 and 1234.5
		/// formatted with "#,##0.00" shows as "1.234,50".
		/// </summary>
		private static readonly NumberFormatInfo NumberFormatInfo = new NumberFormatInfo
		{
			NumberDecimalSeparator = ",",
			NumberGroupSeparator = ".",
		};

		/// <summary>
		/// Base unit with factor 1 that rates are measured against. It is built here rather than
		/// taken from the loaded list, and LoadContentAsync compares the current items to it with
		/// == to keep Euro selected across reloads.
		/// </summary>
		private static readonly ConversionItem EuroConversionItem = new ConversionItem
		{
			Abbreviation = "EUR",
			Description = "Euro",
			Factor = 1
		};

		private ICommand _convertInputCommand;
		private ICommand _swapItemCommand;
		private ICommand _changeConversionFromUnitCommand;
		private ICommand _changeConversionToUnitCommand;
		private ICommand _updateDataCommand;
		private ICommand _navigateToCurrencyConversionInformationPageCommand;
		private ICommand _keyDownCommand;
		private ICommand _backSpaceCommand;
		private DateTime _lastUpdated;
		private IList<ConversionItem> _conversionItems;
		private ConversionItem _convertFromConversionItem;
		private ConversionItem _convertToConversionItem;
		private bool _isRefreshing;
		private string _convertFromInput;
		private string _convertToInput;

		#endregion

		#region Properties

		public ICommand ConvertInputCommand
		{
			get => _convertInputCommand;
			private set
			{
				if (Equals(_convertInputCommand, value))
				{
					return;
				}

				_convertInputCommand = value;
				OnPropertyChanged(nameof(ConvertInputCommand));
			}
		}

		public ICommand SwapItemCommand
		{
			get => _swapItemCommand;
			private set
			{
				if (Equals(_swapItemCommand, value))
				{
					return;
				}

				_swapItemCommand = value;
				OnPropertyChanged(nameof(SwapItemCommand));
			}
		}

		public ICommand ChangeConversionFromUnitCommand
		{
			get => _changeConversionFromUnitCommand;
			private set
			{
				if (Equals(_changeConversionFromUnitCommand, value))
				{
					return;
				}

				_changeConversionFromUnitCommand = value;
				OnPropertyChanged(nameof(ChangeConversionFromUnitCommand));
			}
		}

		public ICommand ChangeConversionToUnitCommand
		{
			get => _changeConversionToUnitCommand;
			private set
			{
				if (Equals(_changeConversionToUnitCommand, value))
				{
					return;
				}

				_changeConversionToUnitCommand = value;
				OnPropertyChanged(nameof(ChangeConversionToUnitCommand));
			}
		}

		public ICommand UpdateDataCommand
		{
			get => _updateDataCommand;
			private set
			{
				if (Equals(_updateDataCommand, value))
				{
					return;
				}

				_updateDataCommand = value;
				OnPropertyChanged(nameof(UpdateDataCommand));
			}
		}

		public ICommand NavigateToCurrencyConversionInformationPageCommand
		{
			get => _navigateToCurrencyConversionInformationPageCommand;
			private set
			{
				if (Equals(_navigateToCurrencyConversionInformationPageCommand, value))
				{
					return;
				}

				_navigateToCurrencyConversionInformationPageCommand = value;
				OnPropertyChanged(nameof(NavigateToCurrencyConversionInformationPageCommand));
			}
		}

		public ICommand KeyDownCommand
		{
			get => _keyDownCommand;
			private set
			{
				if (Equals(_keyDownCommand, value))
				{
					return;
				}

				_keyDownCommand = value;
				OnPropertyChanged(nameof(KeyDownCommand));
			}
		}

		public ICommand BackSpaceCommand
		{
			get => _backSpaceCommand;
			private set
			{
				if (Equals(_backSpaceCommand, value))
				{
					return;
				}

				_backSpaceCommand = value;
				OnPropertyChanged(nameof(BackSpaceCommand));
			}
		}

		/// <summary>
		/// Also raises CurrencyRatesRefreshMessage, because that text embeds this date.
		/// </summary>
		public DateTime LastUpdated
		{
			get => _lastUpdated;
			private set
			{
				if (Equals(_lastUpdated, value))
				{
					return;
				}

				_lastUpdated = value;
				OnPropertyChanged(nameof(CurrencyRatesRefreshMessage));
				OnPropertyChanged(nameof(LastUpdated));
			}
		}

		public IList<ConversionItem> ConversionItems
		{
			get => _conversionItems;
			private set
			{
				if (Equals(ConversionItems, value))
				{
					return;
				}

				_conversionItems = value;
				OnPropertyChanged(nameof(ConversionItems));
			}
		}

		public ConversionItem ConvertFromConversionItem
		{
			get => _convertFromConversionItem;
			private set
			{
				if (Equals(_convertFromConversionItem, value))
				{
					return;
				}

				_convertFromConversionItem = value;
				OnPropertyChanged(nameof(ConvertFromConversionItem));
			}
		}

		public ConversionItem ConvertToConversionItem
		{
			get => _convertToConversionItem;
			private set
			{
				if (Equals(_convertToConversionItem, value))
				{
					return;
				}

				_convertToConversionItem = value;
				OnPropertyChanged(nameof(ConvertToConversionItem));
			}
		}

		/// <summary>
		/// Shows the loading text while a load runs, otherwise the last update date formatted with
		/// the current culture.
		/// </summary>
		public string CurrencyRatesRefreshMessage
		{
			get
			{
				if (IsRefreshing)
				{
					return Translate("Loading_Bar_Message");
				}

				return string.Format(Translate("CurrencyConversion_Rates_Message"),
					LastUpdated.ToString("dd MMMMM yyyy"));
			}
		}

		/// <summary>
		/// Also acts as the guard that makes LoadContentAsync drop a call while another is in
		/// progress.
		/// </summary>
		public bool IsRefreshing
		{
			get => _isRefreshing;
			private set
			{
				if (_isRefreshing == value)
				{
					return;
				}

				_isRefreshing = value;
				OnPropertyChanged(nameof(CurrencyRatesRefreshMessage));
				OnPropertyChanged(nameof(IsRefreshing));
			}
		}

		/// <summary>
		/// Compares the raw value with the stored one, then stores the processed form and
		/// recomputes the output, so setting this property always refreshes ConvertToInput.
		/// </summary>
		public string ConvertFromInput
		{
			get => _convertFromInput;
			set
			{
				if (string.Equals(_convertFromInput, value, StringComparison.Ordinal))
				{
					return;
				}

				_convertFromInput = ProcessConvertFromInput(value);
				OnPropertyChanged(nameof(ConvertFromInput));
				ConvertInput();
			}
		}

		public string ConvertToInput
		{
			get => _convertToInput;
			private set
			{
				if (string.Equals(_convertToInput, value, StringComparison.Ordinal))
				{
					return;
				}

				_convertToInput = value;
				OnPropertyChanged(nameof(ConvertToInput));
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Writes the backing field directly so that no change notification or conversion runs
		/// before any rates are loaded. ConvertToInput stays null until the first ConvertInput
		/// call.
		/// </summary>
		public override void Prepare()
		{
			base.Prepare();

			Title = Translate("CurrencyConversion_Title");

			// The placeholder is filled with Title in TrackViewCreatedEvent.
			AnalyticsPageName = "OM01 {0}";

			ConvertInputCommand = new Command(ConvertInput);
			SwapItemCommand = new Command(SwapItem);
			ChangeConversionFromUnitCommand = new AsyncCommand(ChangeConversionFromUnit);
			ChangeConversionToUnitCommand = new AsyncCommand(ChangeConversionToUnit);
			UpdateDataCommand = new AsyncCommand(RefreshAsync);
			NavigateToCurrencyConversionInformationPageCommand =
				new AsyncCommand(NavigateToCurrencyConversionInformationAsync);
			KeyDownCommand = new Command<string>(KeyDown);
			BackSpaceCommand = new Command(BackSpace);

			_convertFromInput = "0";
		}

		/// <summary>
		/// Shows cached rates first, then runs the default retrieval mode. The calls are awaited in
		/// turn, so IsRefreshing has been reset before the second one starts.
		/// </summary>
		public override async Task InitializeAsync()
		{
			await base.InitializeAsync();

			await LoadContentAsync(RetrievalMode.CacheOnly);

			await LoadContentAsync();
		}

		protected override async Task ConnectedAsync()
		{
			await base.ConnectedAsync();

			await LoadContentAsync(RetrievalMode.NetworkOnly);
		}

		protected override async Task RefreshAsync()
		{
			await base.RefreshAsync();

			await LoadContentAsync(RetrievalMode.NetworkOnly);
		}

		protected override void TrackViewCreatedEvent()
		{
			var titleForAnalytics = string.Format(AnalyticsPageName, Title);

			AnalyticsService.TrackPage(titleForAnalytics);
		}

		/// <summary>
		/// If the service result has no data or no currency list, the items and selection are left
		/// as they are.
		/// </summary>
		private async Task LoadContentAsync(RetrievalMode retrievalMode = RetrievalMode.Default)
		{
			if (IsRefreshing)
			{
				return;
			}

			// If GetConversionDataAsync throws, this flag is not reset, and every later call
			// returns early.
			IsRefreshing = true;

			var conversionDataResult = await DataService.GetConversionDataAsync(retrievalMode);

			IsRefreshing = false;

			if (!conversionDataResult.IsDataAvailable || conversionDataResult.Result?.CurrencyItems == null)
			{
				return;
			}

			ConversionItems = conversionDataResult.Result.CurrencyItems;

			var savedFromAbbreviation = SettingsService.SavedFromCurrencyConversionItem;
			var savedToAbbreviation = SettingsService.SavedToCurrencyConversionItem;

			// On the first load, From is forced to Euro. If the saved To was Euro, the saved From
			// moves to To. For example, saved From "USD" and To "EUR" opens as EUR to USD.
			if (ConvertFromConversionItem == null)
			{
				//We have no Conversion-units yet. Only set when this is the first time we call LoadContentAsync()
				if (savedToAbbreviation.Equals(EuroConversionItem.Abbreviation))
				{
					//If we do not check this, the previously saved "From"-abbreviation will be transferred to "To" and this will cause problems.
					savedToAbbreviation = savedFromAbbreviation;
				}

				savedFromAbbreviation = EuroConversionItem.Abbreviation;
			}

			var convertFromConversionItem = ConvertFromConversionItem == EuroConversionItem
				? EuroConversionItem //If Euro was set as "From-unit", use that and skip all other checks.
				: null;

			if (convertFromConversionItem == null)
			{
				// Looks the current item up again in the new list so that its new factor is used.
				convertFromConversionItem = !string.IsNullOrEmpty(ConvertFromConversionItem?.Abbreviation)
					? ConversionItems.FirstOrDefault(x => x.Abbreviation == ConvertFromConversionItem.Abbreviation) //Check if we already have a saved item: Abbreviation is preferred to Description, because this is not language-dependent.
					: null;
			}

			if (convertFromConversionItem == null)
			{
				convertFromConversionItem = !string.IsNullOrEmpty(savedFromAbbreviation)
					? ConversionItems.FirstOrDefault(x => x.Abbreviation == savedFromAbbreviation) //Check if we can find a previously saved unit based on Abbreviation
					: null;
			}

			// Euro is the last fallback for From. After a first load it is the usual result,
			// unless "EUR" itself is in the list.
			convertFromConversionItem ??= EuroConversionItem;

			var convertToConversionItem = ConvertToConversionItem == EuroConversionItem
				? EuroConversionItem //If Euro was set as "To-unit", use that and skip all other checks
				: null;

			if (convertToConversionItem == null)
			{
				convertToConversionItem = !string.IsNullOrEmpty(ConvertToConversionItem?.Abbreviation)
					? ConversionItems.FirstOrDefault(x => x.Abbreviation == ConvertToConversionItem.Abbreviation) //See if we already have a saved item
					: null;
			}

			if (convertToConversionItem == null)
			{
				convertToConversionItem = !string.IsNullOrEmpty(savedToAbbreviation)
					? ConversionItems.FirstOrDefault(x => x.Abbreviation == savedToAbbreviation) //Check for a previously saved unit based on Abbreviation
					: null;
			}

			if (convertToConversionItem == null)
			{
				convertToConversionItem = savedToAbbreviation == EuroConversionItem.Abbreviation
					? EuroConversionItem //Use Euro when Euro was set as previously saved unit.
					: null;
			}

			// Tries USD first, then the first item, then an empty item when the list is empty.
			if (convertToConversionItem == null)
			{
				convertToConversionItem =
					ConversionItems.FirstOrDefault(x => x.Abbreviation == "USD")
					?? ConversionItems.FirstOrDefault() //Safeguard when USD isn't supported
					?? new ConversionItem(); //Safeguard when ConversionItems is empty
			}

			ConvertFromConversionItem = convertFromConversionItem;
			ConvertToConversionItem = convertToConversionItem;

			// Recomputes with the new factors before the date is updated.
			ConvertInput();
			LastUpdated = conversionDataResult.Result.LastUpdatedUtc;
		}

		/// <summary>
		/// Both items must be set, or the swap is skipped.
		/// </summary>
		private void SwapItem()
		{
			if (ConvertFromConversionItem == null || ConvertToConversionItem == null)
			{
				return;
			}

			var inputFrom = ConvertFromInput;
			// Assigning through the setter reprocesses the old output. For example, "1.234,50"
			// passes unchanged, and an out-of-bounds message becomes "0".
			ConvertFromInput = ConvertToInput;
			ConvertToInput = inputFrom;

			var conversionItemFrom = ConvertFromConversionItem;
			ConvertFromConversionItem = ConvertToConversionItem;
			ConvertToConversionItem = conversionItemFrom;

			// Overwrites the output written above with the conversion done on the swapped items.
			ConvertInput();

			SettingsService.SavedFromCurrencyConversionItem = ConvertFromConversionItem.Abbreviation;
			SettingsService.SavedToCurrencyConversionItem = ConvertToConversionItem.Abbreviation;
		}

		/// <summary>
		/// Empty input, input that starts with a comma, or "0" shows "0" without parsing.
		/// </summary>
		private void ConvertInput()
		{
			if (!string.IsNullOrEmpty(ConvertFromInput)
				&& ConvertFromInput.IndexOf(",") != 0
				&& ConvertFromInput != "0")
			{
				try
				{
					// The amount is divided by the From factor and multiplied by the To factor.
					// For example, "100" from Euro (1) to a unit with factor 1,1 gives 110, shown
					// as "110,00".
					var result = decimal.Parse(ConvertFromInput, NumberFormatInfo) / ConvertFromConversionItem.Factor * ConvertToConversionItem.Factor;
					ConvertToInput = Math.Round(result, 2, MidpointRounding.AwayFromZero).ToString("#,##0.00", NumberFormatInfo);
				}
				catch (Exception ex)
				{
					// Parse errors, division by a zero factor, overflow or a missing item all land
					// here.
					BraroNix.Logging.Logging.Log(LogLevel.Error, $"Exception in VolumeConversionViewModel ConversionCommand: {ex?.Message}");

					ConvertToInput = Translate("CurrencyConversion_Out_Of_Bounds");
					// This goes through the setter and runs ConvertInput again with "1". When the
					// input is already "1", the setter returns early, which bounds the repeat.
					ConvertFromInput = "1";
				}
			}
			else
			{
				ConvertToInput = "0";
			}
		}

		/// <summary>
		/// The handler runs when the selection page invokes it. It sets the item, recomputes the
		/// output and saves the abbreviation.
		/// </summary>
		private async Task ChangeConversionFromUnit()
		{
			var parameters = new ConversionUnitSelectionParameters
			{
				ConversionItems = ConversionItems,
				Type = ConversionType.Currency,
				Handler = (obj) =>
				{
					ConvertFromConversionItem = obj;
					ConvertInput();

					SettingsService.SavedFromCurrencyConversionItem = ConvertFromConversionItem.Abbreviation;
				}
			};

			await NavigationService.NavigateAsync<ConversionUnitSelectionViewModel, ConversionUnitSelectionParameters>(parameters, NavigationType.PushModal);
		}

		/// <summary>
		/// Same flow as ChangeConversionFromUnit, applied to the To side.
		/// </summary>
		private async Task ChangeConversionToUnit()
		{
			var parameters = new ConversionUnitSelectionParameters
			{
				ConversionItems = ConversionItems,
				Type = ConversionType.Currency,
				Handler = (obj) =>
				{
					ConvertToConversionItem = obj;
					ConvertInput();

					SettingsService.SavedToCurrencyConversionItem = ConvertToConversionItem.Abbreviation;
				}
			};

			await NavigationService.NavigateAsync<ConversionUnitSelectionViewModel, ConversionUnitSelectionParameters>(parameters, NavigationType.PushModal);
		}

		/// <summary>
		/// Removes the last character and falls back to "0" when nothing is left. For example, "5"
		/// becomes "0", and "12,5" becomes "12,", which is kept because of its trailing comma.
		/// </summary>
		private void BackSpace()
		{
			if (!string.IsNullOrEmpty(ConvertFromInput))
			{
				var backspaceResult = ConvertFromInput.Remove(ConvertFromInput.Length - 1);
				ConvertFromInput = string.IsNullOrEmpty(backspaceResult) ? "0" : backspaceResult;
			}
		}

		/// <summary>
		/// Count() counts characters, so this equals the length check.
		/// </summary>
		private void KeyDown(string input)
		{
			if ((ConvertFromInput + input).Count() >= MaxCharacterLength)
			{
				ConvertFromInput = (ConvertFromInput + input).Substring(0, MaxCharacterLength);
			}
			else
			{
				ConvertFromInput += input;
			}
		}

		private string ProcessConvertFromInput(string convertFromInput)
		{
			// Zero forms and the out-of-bounds message reset to "0". The message can arrive here
			// when SwapItem moves the output into the input.
			if (string.IsNullOrEmpty(convertFromInput)
				|| convertFromInput == "0"
				|| convertFromInput == "00"
				|| convertFromInput == "0,00"
				|| convertFromInput == Translate("CurrencyConversion_Out_Of_Bounds"))
			{
				return "0";
			}

			//Make sure ConvertFromInput doesn't contain more than one comma.
			if (convertFromInput.Count(x => x == ',') > 1)
			{
				// Drops the last character, which is the comma just typed, so "12,5," becomes
				// "12,5".
				return convertFromInput.Remove(convertFromInput.Count() - 1);
			}

			if (convertFromInput == ",")
			{
				return "0,";
			}

			// Keeps "0," plus up to two decimals, such as "0,05". Longer input such as "0,055"
			// falls through to the check below, which trims it to "0,05".
			if (convertFromInput.StartsWith("0,")
				&& convertFromInput.Count() <= 4)
			{
				return convertFromInput;
			}

			// A trailing comma or up to two decimals are returned unchanged, because parsing "12,"
			// or "12,50" and formatting with "#,##0.##" would drop the comma or the zero, so the
			// user could not keep typing decimals.
			if (convertFromInput.IndexOf(",") != -1
				&& convertFromInput.IndexOf(",") == convertFromInput.Count() - 1
				|| convertFromInput.IndexOf(",") != -1
				&& convertFromInput.IndexOf(",") == convertFromInput.Count() - 2
				|| convertFromInput.IndexOf(",") != -1
				&& convertFromInput.IndexOf(",") == convertFromInput.Count() - 3)
			{
				return convertFromInput;
			}

			if (convertFromInput.IndexOf(",") != -1
				&& convertFromInput.IndexOf(",") < convertFromInput.Count() - 3)
			{
				// More than two decimals cuts off the newest digit, so "12,345" becomes "12,34".
				return convertFromInput.Remove(convertFromInput.Count() - 1);
			}

			try
			{
				// Leading zeros are trimmed, so "05" becomes "5". Group separators are re-added,
				// so "12345" becomes "12.345". Because the period is the group separator, typing
				// another digit gives "12.3456", which parses as 123456 and shows as "123.456".
				var convertFromResult = Math.Round(decimal.Parse(convertFromInput.TrimStart('0'), NumberFormatInfo), 2, MidpointRounding.AwayFromZero);
				return convertFromResult.ToString("#,##0.##", NumberFormatInfo);
			}
			catch (Exception ex)
			{
				BraroNix.Logging.Logging.Log(LogLevel.Error, $"Exception in VolumeConversionViewModel ProcessConvertFromInput: {ex?.Message}");

				ConvertToInput = Translate("CurrencyConversion_Out_Of_Bounds");
				// Returns "1" as the new input. The setter then runs ConvertInput, which replaces
				// the output set just above.
				return "1";
			}
		}

		/// <summary>
		/// Opens the currency help page modally, using the information page's title, analytics name
		/// and resource name.
		/// </summary>
		private async Task NavigateToCurrencyConversionInformationAsync()
		{
			var parameters = new GenericInformationViewModelParameters
			{
				Title = Translate("CurrencyConversionInformation_Title"),
				AnalyticsPageName = "OM03 Help valuta",
				ResourceName = "Wisselkoers"
			};

			await NavigationService.NavigateAsync<GenericInformationViewModel, GenericInformationViewModelParameters>(parameters, NavigationType.PushModal);
		}

		#endregion
	}
}
