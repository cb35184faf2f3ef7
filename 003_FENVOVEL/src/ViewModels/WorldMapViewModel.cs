using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BraroNix.Forms.Command;
using BraroNix.Logging;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace FENVOVEL.ViewModels
{
    /// <summary>
    /// The world map view model.
    /// </summary>
    public class WorldMapViewModel : BaseMapViewModel
    {
        #region Members
        
        /// <summary>
        /// The countries.
        /// </summary>
        private IList<CountrySummary> _countrySummaries;
        
        /// <summary>
        /// Flag indicating if this view model has ever appeared.
        /// </summary>
        private bool _isAppeared;
        
        /// <summary>
        /// The countries service
        /// </summary>
        private readonly ICountriesService _countriesService;

        /// <summary>
        /// The map service.
        /// </summary>
        private readonly IWorldMapService _worldMapService;
        
        /// <summary>
        /// Each key must equal the identifier the map sends for a grouped region, and each entry is
        /// compared lowercased against CountrySummary.NormalizedName.
        /// </summary>
        private readonly IDictionary<string, IList<string>> _boxes = new Dictionary<string, IList<string>>()
        {
            {"box1", new List<string>() {"heilige-stoel", "italie","san-marino" }},
            {"box2", new List<string>() { "andorra", "frankrijk", "monaco"}},
            {"box3", new List<string>() { "amerikaanse-maagdeneilanden", "anguilla", "antigua-en-barbuda", "barbados", "britse-maagdeneilanden", "dominica", "grenada", "guadeloupe", "martinique", "montserrat", "saba", "saint-kitts-en-nevis", "saint-lucia", "saint-vincent-en-de-grenadines", "sint-maarten", "sint-eustatius" }},
            {"box4", new List<string>() { "aruba", "bonaire", "curacao" }}
        };

        /// <summary>
        /// The data service.
        /// </summary>
        
        
        private readonly IDataService _dataService;

        #endregion

        #region Constructor

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="countriesService">The countries service.</param>
        /// <param name="worldMapService">The map service.</param>
        /// <param name="dataService">The data service.</param>
        public WorldMapViewModel(ICountriesService countriesService, IWorldMapService worldMapService, IDataService dataService)
        {
            _countriesService = countriesService;
            _worldMapService = worldMapService;
            _dataService = dataService;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The country tapped command.
        /// </summary>
        private ICommand _countryTappedCommand;
        
        /// <summary>
        /// Command emitted when a country on the map is selected.
        /// </summary>
        public ICommand CountryTappedCommand
        {
            get => _countryTappedCommand;
            private set
            {
                // The reference comparison skips the property-changed notification when the same
                // command instance is assigned again.
                if (Equals(_countryTappedCommand, value))
                    return;
                
                _countryTappedCommand = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// The world map uri.
        /// </summary>
        private string _worldMapUri;
        
        /// <summary>
        /// The world map URI.
        /// </summary>
        public string WorldMapUri
        {
            get => _worldMapUri;
            private set
            {
                // An ordinal comparison means only an exact text change raises a notification to
                // reload the map.
                if (string.Equals(_worldMapUri, value, StringComparison.Ordinal))
                    return;
                
                _worldMapUri = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// World map loaded.
        /// </summary>
        private bool _worldMapLoaded;

        /// <summary>
        /// Value indicating that the world map has been loaded..
        /// </summary>
        public bool WorldMapLoaded
        {
            get => _worldMapLoaded;
            private set
            {
                if (_worldMapLoaded == value)
                    return;

                _worldMapLoaded = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Overrides

        /// <inheritdoc />
        public override void Prepare()
        {
            base.Prepare();
            
            Title = Translate("WorldMap_Title");
            AnalyticsPageName = "WS04";
            AnalyticsActionName = "Wereldkaart";

            // The command receives the identifier string passed from the map page's JavaScript,
            // either a normalized country name or a box key.
            CountryTappedCommand = new AsyncCommand<string>(CountryTappedAsync);
            NavigateToLegendInformationPageCommand = new AsyncCommand(() => NavigateToLegendInformationAsync("WS05 Help Legenda landkaart"));
            // Binding the path here lets the view load the local HTML map once Prepare has run.
            WorldMapUri = _worldMapService.WorldMapHtmlIndexPath;
        }

        /// <inheritdoc />
        public override void OnViewAppearing()
        {
            base.OnViewAppearing();
            
            if (!_isAppeared)
            {
                DialogService.ShowLoading();
                // The loading dialog is hidden only after a fixed two-second wait, not when the
                // map actually reports that it has loaded, and WorldMapLoaded is set from a
                // background thread.
                Task.Run(async () =>
                {
                    // It's not easy to detect if the map is loaded. We mitaged to hack it in this way. The downside is that there is a dealy in showing the content.
                    await Task.Delay(TimeSpan.FromSeconds(2));
                    WorldMapLoaded = true;
                    // DialogService is called through the main thread because this continuation
                    // runs on the thread pool.
                    await Device.InvokeOnMainThreadAsync(() =>
                    {
                        DialogService.HideLoading();
                    });
                });
                // Set straight after scheduling the delay, so later appearances skip the loading
                // dialog even if the delay has not finished yet.
                _isAppeared = true;
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// Called when the view model is initialized.
        /// </summary>
        /// <returns>Returns the task.</returns>
        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            var countries = await _dataService.GetCountriesAsync( RetrievalMode.CacheFirst);
            // A null result becomes an empty list, so a failed fetch makes every tap report "could
            // not find" instead of throwing.
            _countrySummaries = countries.Result ?? new List<CountrySummary>();
        }

        #endregion

        #region Private

        /// <summary>
        /// Called when a country is tapped on the world map.
        /// </summary>
        /// <param name="countryName">The country identifier.</param>
        /// <returns>Returns the task.</returns>
        private async Task CountryTappedAsync(string countryName)
        {
            try
            {
                // Any tapped identifier containing "box" is treated as a grouped region, so a
                // single country whose normalized name contains "box" would take this branch and
                // fail the key lookup.
                if (countryName.Contains("box"))
                {
                    // First throws when no key matches, for example "box5"; the exception is
                    // logged and reported by the catch below rather than reaching the command.
                    var box = _boxes.First(x => x.Key == countryName);
                    var countrySummariesForBox = new List<CountrySummary>();
                    foreach (var name in box.Value ?? new List<string>())
                    {
                        // Box entries are lowercased before comparing, while the single-country
                        // branch compares the tapped name exactly, so only box entries tolerate
                        // mixed case.
                        var result = _countrySummaries?.FirstOrDefault(x => x.NormalizedName == name?.ToLower());
                        // A name that is missing from the loaded summaries is logged and skipped,
                        // so the list still opens with whatever matched; for box4, if only "aruba"
                        // and "curacao" match, two choices are offered.
                        if(result != null)
                            countrySummariesForBox.Add(result);
                        else
                        {
                            var message = $"Could not find matching Country for '{name}' defined in box '{countryName}'.";
                            Logging.Log(LogLevel.Warning, message);
                            AnalyticsService.TrackHandledException(new InvalidOperationException(message));
                        }
                    }

                    // Reached when no name in the box matched, including when _countrySummaries is
                    // still null because InitializeAsync has not completed.
                    if (!countrySummariesForBox.Any())
                    {
                        var message = $"Failed handling result from javascript for '{countryName}'. Could not find matching countries box.";
                        Logging.Log(LogLevel.Warning, message);
                        AnalyticsService.TrackHandledException(new InvalidOperationException(message));
                        return;
                    }

                    await ChooseCountryFromListAsync(countrySummariesForBox);
                }
                else
                {
                    
                    // _countrySummaries may be null before InitializeAsync assigns it; the
                    // null-conditional then yields null and the tap is reported as unmatched
                    // instead of throwing.
                    var result = _countrySummaries?.FirstOrDefault(x => x.NormalizedName == countryName);
                    if (result == null)
                    {
                        var message = $"Failed handling result from javascript in {GetType()}. Could not find matching Country for argument '{countryName}'.";
                        Logging.Log(LogLevel.Warning, message);
                        AnalyticsService.TrackHandledException(new InvalidOperationException(message));
                        return;
                    }
                    
                    await ConfirmCountryNavigationAsync(result);
                }
                
            }
            catch (Exception e)
            {
                var message = $"Failed handling result from javascript in {GetType()}. Argument: '{countryName}' Exception: {e?.Message}";
                Logging.Log(LogLevel.Warning, message);
                AnalyticsService.TrackHandledException(new InvalidOperationException(message));
            }
        }
        
        /// <summary>
        /// Asks the user if he wants to navigate to the country summary page and calls navigation if confirmed.
        /// </summary>
        /// <param name="countrySummary">The country summary to navigate to.</param>
        /// <returns>Returns the task.</returns>
        private async Task ConfirmCountryNavigationAsync(CountrySummary countrySummary)
        {
            var result = await DialogService.ConfirmAsync(string.Format(Translate("WorldMap_NotificationMessage"), countrySummary.Name), countrySummary.Name, Translate("WorldMap_OkText"));
            if (result)
            {
                // The half-second pause lets the confirm dialog close before the navigation
                // starts.
                await Task.Delay(500);
                await _countriesService.NavigateToCountryAsync(countrySummary.Id);
            }
        }
        
        /// <summary>
        /// Asks the user to select the country for which he wants to see the details and navigates based on choice.
        /// </summary>
        /// <param name="countrySummaries">The country summaries.</param>
        /// <returns>Returns the task.</returns>
        private async Task ChooseCountryFromListAsync(IList<CountrySummary> countrySummaries)
        {
            // Choices are shown sorted by display name, and the picked label is mapped back to its
            // summary by Name.
            var countryNames = countrySummaries.OrderBy(x => x.Name).Select(x => x.Name).ToArray();
            var result = await DialogService.ActionSheetAsync(Translate("WorldMap_NotificationListMessage"), Translate("Generic_Cancel"), null, countryNames);
            // Cancel, or a label that matches no summary, gives null and leaves the page without
            // navigating; two summaries sharing a Name would resolve to the first one.
            var countrySummary = countrySummaries.FirstOrDefault(x => x.Name == result);
                
            if (countrySummary != null)
            {
                await _countriesService.NavigateToCountryAsync(countrySummary.Id);
            }
        }


        #endregion
    }
}
