/*
 * Backs the conversion menu page. Prepare sets the translated title, an analytics page-name
 * template, and three commands; each command pushes the currency, volume or weight conversion page
 * onto the navigation stack. When the view is created, the page is tracked under the template with
 * the title filled in.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using BraroNix.Forms.Command;
using FENVOVEL.Models.Enums;
using FENVOVEL.Resources;

namespace FENVOVEL.ViewModels
{
    public class ConversionViewModel : BaseViewModel
    {
        #region Fields

        private ICommand _openCurrencyConversionClickedCommand;

        private ICommand _openVolumeConversionClickedCommand;

        private ICommand _openWeightConversionClickedCommand;

        #endregion

        #region Public Properties

        /// <summary>
        /// Commands are assigned in Prepare, so all three are null until it runs. The setter raises
        /// a change notification only for a new instance.
        /// </summary>
        public ICommand OpenCurrencyConversionClickedCommand
        {
            get => _openCurrencyConversionClickedCommand;
            set
            {
                if (Equals(_openCurrencyConversionClickedCommand, value))
                {
                    return;
                }

                _openCurrencyConversionClickedCommand = value;

                OnPropertyChanged();
            }
        }



        public ICommand OpenVolumeConversionlickedCommand
        {
            get => _openVolumeConversionClickedCommand;
            set
            {
                if (Equals(_openVolumeConversionClickedCommand, value))
                {
                    return;
                }

                _openVolumeConversionClickedCommand = value;

                OnPropertyChanged();
            }
        }

        public ICommand OpenweightConversionClickedCommand
        {
            get => _openWeightConversionClickedCommand;
            set
            {
                if (Equals(_openWeightConversionClickedCommand, value))
                {
                    return;
                }

                _openWeightConversionClickedCommand = value;

                OnPropertyChanged();
            }
        }

        #endregion

        #region Overrides

        public override void Prepare()
        {
            base.Prepare();

            Title = Translate(nameof(Translations.Conversion_Title));
            // The {0} placeholder receives Title in TrackViewCreatedEvent. For example, a title of
            // "Conversion" is tracked as "OM01 Conversion", so Title must be set before tracking.
            AnalyticsPageName = "OM01 {0}";
            OpenCurrencyConversionClickedCommand = new AsyncCommand(OpenCurrencyConversionPageAsync);
            OpenVolumeConversionlickedCommand = new AsyncCommand(OpenVolumePageAsync);
            OpenweightConversionClickedCommand = new AsyncCommand(OpenWeightPageAsync);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Each command awaits a Push navigation, so going back returns to this menu.
        /// </summary>
        private async Task OpenCurrencyConversionPageAsync() => await NavigationService.NavigateAsync<CurrencyConversionViewModel>(NavigationType.Push);
        private async Task OpenVolumePageAsync() => await NavigationService.NavigateAsync<VolumeConversionViewModel>(NavigationType.Push);
        private async Task OpenWeightPageAsync() => await NavigationService.NavigateAsync<WeightConversionViewModel>(NavigationType.Push);
        /// <summary>
        /// Replaces the base tracking with the formatted page name. If Title is null, string.Format
        /// inserts an empty string and the name becomes "OM01 ".
        /// </summary>
        protected override void TrackViewCreatedEvent()
        {
            var pageName = string.Format(AnalyticsPageName, Title);

            AnalyticsService.TrackPage(pageName);
        }

        #endregion



    }
}
