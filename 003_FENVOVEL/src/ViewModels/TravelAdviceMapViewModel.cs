/*
 * Shows a country's map image. Prepare stores the country and sets analytics and the legend
 * command, so it must run before InitializeAsync, which reads _country. The image is downloaded
 * once as a PNG stream, kept as bytes, and exposed through an ImageSource. Any failure during
 * loading is logged and leaves the image unset.
 */
using System.Collections.Generic;
using System.IO;
using BraroNix.Forms.Command;
using FFImageLoading;
using FENVOVEL.Models.Data;
using System.Threading.Tasks;
using BraroNix.Logging;
using BraroNix.Network;
using FENVOVEL.Constants;
using FFImageLoading.Maui;
using Microsoft.Maui.Controls;

namespace FENVOVEL.ViewModels
{
    public class TravelAdviceMapViewModel : BaseMapViewModel<Country>
    {
        private ImageSource countryMapImageSource;

        private Country _country;
        /// <summary>
        /// Downloaded image bytes. They are kept so that running InitializeAsync again reuses them
        /// instead of downloading again.
        /// </summary>
        private byte[] _imageByteArray;

        public ImageSource CountryMapImageSource
        {
            get => countryMapImageSource;
            private set
            {
                if (Equals(countryMapImageSource, value))
                {
                    return;
                }

                countryMapImageSource = value;
                OnPropertyChanged();
            }
        }

        public override void Prepare(Country parameters)
        {
            base.Prepare();

            Title = Translate("TravelAdviceMap_Title");
            AnalyticsPageName = $"WSA05 {parameters.Name} Kaart";
            AnalyticsActionName = "Landkaart";
            // Opens the legend help page with its own analytics page name.
            NavigateToLegendInformationPageCommand = new AsyncCommand(() => NavigateToLegendInformationAsync($"WSA05 Help Legenda wereldkaart"));
            _country = parameters;
        }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            try
            {
                if (_imageByteArray == null) // Make sure the image is only fetched once
                {
                    // The image URL is the files base URL from the constants combined with the
                    // country's relative ImageUrl.
                    var imageStream = await ImageService.Instance.LoadUrl(UrlBuilder.Combine(AppSettingsConstants.FilesBaseUrl, _country.ImageUrl)).AsPNGStreamAsync();
                    _imageByteArray = imageStream.ToByteArray();
                }

                // The factory creates a new MemoryStream on every call, so the image source can
                // read the bytes more than once.
                CountryMapImageSource = ImageSource.FromStream(() => new MemoryStream(_imageByteArray));
            }
            catch (System.Exception e)
            {
                // Logs the country name, the URL and the message without rethrowing.
                // CountryMapImageSource then keeps its previous value.
                Logging.Log(LogLevel.Error, $"Failed loading map image for {_country?.Name}. Url: {_country?.ImageUrl}. Exception: {e?.Message}");
            }
        }

        protected override void TrackViewCreatedEvent()
        {
            // Tracks the page with a copy of the parameter dictionary. A null page name is sent as
            // an empty string.
            AnalyticsService.TrackPage(AnalyticsPageName ?? "", new Dictionary<string, string>(AnalyticsPageParameterDictionary));
        }
    }
}
