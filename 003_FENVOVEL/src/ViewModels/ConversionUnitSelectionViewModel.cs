/*
 * Backs a modal page that lists conversion items and lets the user pick one. Prepare must run
 * first: it stores the parameters, sorts currency items by description, builds both commands, and
 * sets the title and icon for the conversion type. Each change to Filter rebuilds
 * FilteredConversionItems from the stored unfiltered list, matching the abbreviation or the
 * description without regard to case. Choosing an item passes it to the caller's handler and then
 * closes the modal; the close command only closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using BraroNix.Forms.Command;
using FENVOVEL.Models.Data;
using FENVOVEL.Resources;

namespace FENVOVEL.ViewModels
{
    public class ConversionUnitSelectionViewModel : BaseViewModel<ConversionUnitSelectionParameters>
    {
        #region Fields

        private string _icon;

        /// <summary>
        /// Source list that filtering always starts from. It is set only in Prepare, so clearing
        /// the filter brings back every item.
        /// </summary>
        private ICollection<ConversionItem> _unfilteredConversionItems;

        private ObservableCollection<ConversionItem> _filteredConversionItems;

        private ICommand _handleActionCommand;

        private ICommand _closePageCommand;

        /// <summary>
        /// Taken from the parameters and may be null; in that case selecting an item only closes
        /// the modal.
        /// </summary>
        private Action<ConversionItem> _onCompletionHandler;

        private ConversionUnitSelectionParameters _parameters;

        private string _filter;

        #endregion

        #region Public properties

        public string Icon
        {
            get => _icon;
            set
            {
                if (string.Equals(_icon, value, StringComparison.Ordinal))
                {
                    return;
                }

                _icon = value;

                OnPropertyChanged();
            }
        }

        public ObservableCollection<ConversionItem> FilteredConversionItems
        {
            get => _filteredConversionItems;
            set
            {
                // ObservableCollection does not override Equals, so this compares references.
                // ApplyFilter always passes a new collection, so its assignments are never
                // skipped.
                if (Equals(FilteredConversionItems, value))
                {
                    return;
                }

                _filteredConversionItems = value;

                // NoItems and NoCurrencyItems are computed from this collection, so bindings to
                // them only update when these notifications are raised with it.
                OnPropertyChanged(nameof(NoItems));
                OnPropertyChanged(nameof(NoCurrencyItems));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True only when the current filter leaves nothing and the page was opened for currency.
        /// Before Prepare, _parameters is null, so this is false.
        /// </summary>
        public bool NoCurrencyItems =>
            NoItems
            && _parameters?.Type == ConversionType.Currency;

        /// <summary>
        /// Lifted comparison: a null collection gives null &lt;= 0, which is false, so a list that
        /// was never built does not count as empty.
        /// </summary>
        public bool NoItems => FilteredConversionItems?.Count <= 0;

        public ICommand HandleActionCommand
        {
            get => _handleActionCommand;
            private set
            {
                if (Equals(_handleActionCommand, value))
                {
                    return;
                }

                _handleActionCommand = value;

                OnPropertyChanged();
            }
        }

        public ICommand ClosePageCommand
        {
            get => _closePageCommand;
            private set
            {
                if (Equals(_closePageCommand, value))
                {
                    return;
                }

                _closePageCommand = value;

                OnPropertyChanged();
            }
        }

        public string Filter
        {
            get => _filter;
            set
            {
                // The comparison is ordinal, so a change only in letter case still refilters, even
                // though the matching itself ignores case.
                if (string.Equals(_filter, value, StringComparison.Ordinal))
                {
                    return;
                }

                _filter = value;
                OnPropertyChanged();
                // Refiltering runs after the Filter notification, so the list follows every change
                // of the text.
                ApplyFilter();
            }
        }

        #endregion

        #region Overrides

        public override void Prepare(ConversionUnitSelectionParameters parameters)
        {
            // Only the parameterless base Prepare is called; the parameters are kept solely in
            // this class.
            base.Prepare();
            _parameters = parameters;
            _unfilteredConversionItems = parameters.ConversionItems;
            _onCompletionHandler = parameters.Handler;

            if (parameters != null
                && parameters.Type == ConversionType.Currency)
            {
                // Only currency items are sorted, by description. Other types keep the order the
                // caller gave.
                _unfilteredConversionItems = _unfilteredConversionItems.OrderBy(x => x.Description).ToList();
            }

            FilteredConversionItems = new ObservableCollection<ConversionItem>(_unfilteredConversionItems.ToList());

            HandleActionCommand = new AsyncCommand<ConversionItem>(HandleAction);
            ClosePageCommand = new AsyncCommand(ClosePage);

            // The list was just built unfiltered. If Filter still holds text from an earlier use
            // of this instance, this narrows it again.
            ApplyFilter();
            
            // Types not listed here leave Title and Icon unchanged.
            switch (parameters.Type)
            {
                case ConversionType.Volume:
                    Title = Translate(nameof(Translations.ConversionUnitSelection_Volume));
                    Icon = "volume";
                    break;
                case ConversionType.Weight:
                    Title = Translate(nameof(Translations.ConversionUnitSelection_Gewicht));
                    Icon = "gewicht";
                    break;
                case ConversionType.Currency:
                    Title = Translate(nameof(Translations.ConversionUnitSelection_Valuta));
                    Icon = "geld";
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// A null or empty filter restores the full list. Otherwise an item stays when its
        /// abbreviation or description contains the text, ignoring case. For example, the filter
        /// "eu" keeps an item abbreviated "EUR".
        /// </summary>
        private void ApplyFilter()
        {
            if (string.IsNullOrEmpty(Filter))
            {
                FilteredConversionItems = new ObservableCollection<ConversionItem>(_unfilteredConversionItems?.ToList());
            }
            else
            {
                var filteredItems = _unfilteredConversionItems.Where(x => x.Abbreviation.Contains(Filter, StringComparison.InvariantCultureIgnoreCase) || x.Description.Contains(Filter, StringComparison.InvariantCultureIgnoreCase)).ToList();
                FilteredConversionItems = new ObservableCollection<ConversionItem>(filteredItems);
            }
        }

        /// <summary>
        /// The handler runs before the modal closes, so the caller receives the choice while this
        /// page is still shown.
        /// </summary>
        private async System.Threading.Tasks.Task HandleAction(ConversionItem conversionItem)
        {
            _onCompletionHandler?.Invoke(conversionItem);

            // Close modal
            await NavigationService.CloseModalAsync();
        }

        /// <summary>
        /// Closes without calling the handler, so the caller gets no item.
        /// </summary>
        private System.Threading.Tasks.Task ClosePage()
        {
            return NavigationService.CloseModalAsync();
        }

        #endregion
    }
}
