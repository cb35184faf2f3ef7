/*
 * Shows a searchable country list that DataService fills, first from the cache and then in default
 * mode, sorted by the normalized name in the current language. Each load points every summary's
 * item and favorite commands at the view model's two shared command instances. It also stores the
 * full list and rebuilds the visible Items through ApplyFilter, which runs again whenever Filter
 * changes. When the view reappears, the load timestamps are compared with the global last-changed
 * values to decide whether to reload from the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BraroNix.Forms.Command;
using FENVOVEL.Constants;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using Microsoft.Maui.Controls;

namespace FENVOVEL.ViewModels
{
    public class ChooseCountryViewModel : BaseViewModel
    {
        /// <summary>
        /// Set to UtcNow at the end of each load and null until the first load, so OnViewAppearing
        /// skips its check before any load has finished.
        /// </summary>
        private DateTime? _lastUpdatedFavorites;
        private DateTime? _lastUpdatedNotifications;
        /// <summary>
        /// The full sorted list from the last load; ApplyFilter reads from it, and it is null until
        /// a load completes.
        /// </summary>
        private IList<CountrySummary> _unfilteredItems;
        private readonly ICountriesService _countriesService;

        public ICommand CountryItemPressedCommand
        {
            get { return this._countryItemPressedCommand; }
            private set
            {
                if (Equals(this._countryItemPressedCommand, value))
                {
                    return;
                }

                this._countryItemPressedCommand = value;
                this.OnPropertyChanged(nameof(this.CountryItemPressedCommand));
            }
        }

        public ICommand FavoriteCountryIconPressedCommand
        {
            get { return this._favoriteCountryIconPressedCommand; }
            private set
            {
                if (Equals(this._favoriteCountryIconPressedCommand, value))
                {
                    return;
                }

                this._favoriteCountryIconPressedCommand = value;
                this.OnPropertyChanged(nameof(this.FavoriteCountryIconPressedCommand));
            }
        }

        public ChooseCountryViewModel(ICountriesService countriesService)
        {
            _countriesService = countriesService;
            this.CountryItemPressedCommand = new AsyncCommand<CountrySummary>(OpenCountryPageAsync);
            // The favorite command passes the tapped summary straight to the countries service.
            this.FavoriteCountryIconPressedCommand = new AsyncCommand<CountrySummary>(_countriesService.ToggleFavoriteAsync);
        }

        public IList<CountrySummary> Items
        {
            get { return this._items; }
            private set
            {
                if (Equals(this.Items, value))
                {
                    return;
                }

                this._items = value;
                this.OnPropertyChanged(nameof(this.Items));
            }
        }

        public string Filter
        {
            get { return this._filter; }
            set
            {
                // Because the comparison is ordinal, a change in letter case alone still counts as
                // new and reapplies the filter.
                if (string.Equals(this._filter, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._filter = value;
                this.OnPropertyChanged(nameof(this.Filter));
                // Filtering runs synchronously against the stored unfiltered list, with no data
                // reload.
                this.ApplyFilter();
            }
        }

        public override void Prepare()
        {
            base.Prepare();
            this.Title = base.Translate("ChooseCountry_Title");
            this.AnalyticsPageName = "WS02";
            this.DisableBasePageDefaultBarsAndElements = true;
        }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            // The cache-only load shows stored data first without the busy state; the default load
            // then replaces it and sets IsBusy while it runs.
            await this.LoadContentAsync(RetrievalMode.CacheOnly);
            await this.LoadContentAsync(RetrievalMode.Default);
        }

        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();
            // Reloads only if a load has already happened and a favorite or notification change
            // was recorded after it; for example, a load at 10:00 followed by FavoriteLastChanged
            // at 10:05 triggers a cache-only reload.
            if ((this._lastUpdatedFavorites.HasValue && LastChangedConstants.FavoriteLastChanged.HasValue && LastChangedConstants.FavoriteLastChanged.Value > this._lastUpdatedFavorites.Value) ||
                (this._lastUpdatedNotifications.HasValue && LastChangedConstants.NotificationsLastChanged.HasValue && LastChangedConstants.NotificationsLastChanged.Value > this._lastUpdatedNotifications.Value))
            {
                await this.LoadContentAsync(RetrievalMode.CacheOnly);
            }
        }

        protected override async Task RefreshAsync()
        {
            await base.RefreshAsync();
            await this.LoadContentAsync(RetrievalMode.Default);
        }

        private async Task LoadContentAsync(RetrievalMode retrievalMode)
        {
            // IsBusy changes only for non-cache loads, so cache reads never show the busy state.
            if (retrievalMode != RetrievalMode.CacheOnly)
            {
                this.IsBusy = true;
            }

            // A null result becomes an empty list, so the sort and the loop below always have a
            // sequence to work on.
            var countries = ((await DataService.GetCountriesAsync(retrievalMode)).Result ?? new List<CountrySummary>())
                .OrderBy(x => x.NormalizedNameByCurrentLanguage);

            foreach (var country in countries)
            {
                country.FavoriteCommand = FavoriteCountryIconPressedCommand;
                country.CountryCommand = CountryItemPressedCommand;
            }

            // The ordered query enumerates the same summary instances that just received their
            // commands, so the stored list keeps those commands.
            _unfilteredItems = new List<CountrySummary>(countries);
            ApplyFilter();
            
            if (retrievalMode != RetrievalMode.CacheOnly)
            {
                this.IsBusy = false;
            }

            // Both timestamps mark the end of this load, including cache-only reloads started from
            // OnViewAppearing.
            _lastUpdatedFavorites = DateTime.UtcNow;
            _lastUpdatedNotifications = DateTime.UtcNow;
        }

        private void ApplyFilter()
        {
            if (string.IsNullOrWhiteSpace(this.Filter))
            {
                this.Items = this._unfilteredItems;
                return;
            }

            // A summary matches when the filter text appears, ignoring case, in its Name, its
            // NormalizedName or any of its tags; null fields count as no match, so the filter
            // "ger" matches a Name of "Germany".
            var filteredItems = this._unfilteredItems?.Where(x => x.Name?.Contains(this._filter, StringComparison.InvariantCultureIgnoreCase) == true || x.NormalizedName?.Contains(this._filter, StringComparison.InvariantCultureIgnoreCase) == true || x.Tags?.Any(c => c.Contains(this._filter, StringComparison.InvariantCultureIgnoreCase)) == true).ToList();
            // A null unfiltered list gives an empty Items list here, whereas the empty-filter
            // branch passes null through.
            var items = new List<CountrySummary>(filteredItems ?? Enumerable.Empty<CountrySummary>());
            this.Items = items;
        }

        private async Task OpenCountryPageAsync(CountrySummary countrySummary)
        {
            // Navigation is handed to the countries service using only the country Id.
            await this._countriesService.NavigateToCountryAsync(countrySummary.Id);
        }

        private IList<CountrySummary> _items;

        private ICommand _countryItemPressedCommand;
        private ICommand _favoriteCountryIconPressedCommand;

        private string _filter;
    }
}
