/*
 * Map screens share a legend popup toggle, a method that opens the legend help page modally, and
 * analytics tied to screen orientation. Prepare creates the toggle command, so it must run before
 * a bound button can work. Each toggle flips IsLegendShown and logs the new state under
 * AnalyticsActionName. When the display rotates or the view reappears while in landscape, an open
 * legend is closed without logging.
 */
using FENVOVEL.Models.Enums;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FENVOVEL.ViewModels
{
    /// <summary>
    /// Adds a typed Prepare(T) hook that does nothing by default, so subclasses override it only
    /// when they take navigation parameters.
    /// </summary>
    public abstract class BaseMapViewModel<T> : BaseMapViewModel, IViewModel<T>
    {
        public virtual void Prepare(T parameters)
        {
        }
    }

    public abstract class BaseMapViewModel : BaseViewModel
    {
        #region Private members

        private ICommand legendPressedCommand;
        private ICommand navigateToLegendInformationPageCommand;
        private bool isLegendShown;
        private string analyticsActionName;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the legend pressed command
        /// </summary>
        public ICommand LegendPressedCommand
        {
            get => legendPressedCommand;
            private set
            {
                // Assigning the same command instance again returns early and raises no
                // PropertyChanged.
                if (Equals(legendPressedCommand, value))
                {
                    return;
                }

                legendPressedCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the navigate to legend information page command
        /// </summary>
        public ICommand NavigateToLegendInformationPageCommand
        {
            get => navigateToLegendInformationPageCommand;
            set
            {
                if (Equals(navigateToLegendInformationPageCommand, value))
                {
                    return;
                }

                navigateToLegendInformationPageCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Legend popup should be shown or closed
        /// </summary>
        public bool IsLegendShown
        {
            get => isLegendShown;
            private set
            {
                if (isLegendShown == value)
                {
                    return;
                }

                isLegendShown = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the analytics action name for tracking UX
        /// </summary>
        protected string AnalyticsActionName
        {
            get => analyticsActionName;
            set
            {
                // Ordinal comparison, so two nulls count as equal and raise no change event.
                if (string.Equals(analyticsActionName, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                analyticsActionName = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Overridden methods

        /// <inheritdoc />
        public override void Prepare()
        {
            base.Prepare();

            // The command is created here rather than at construction, so LegendPressedCommand
            // stays null until Prepare runs, and each call to Prepare replaces it and notifies
            // bindings.
            LegendPressedCommand = new Command(() => ToggleLegend());
        }

        /// <inheritdoc />
        protected override void OnMainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
        {
            base.OnMainDisplayInfoChanged(sender, e);

            // Each orientation change is logged with the new orientation under
            // AnalyticsActionName, which stays null until a subclass sets it.
            AnalyticsService.TrackEvent("UX Vraagstuk", AnalyticsActionName, e.DisplayInfo.Orientation.ToString());

            // Reads the current main display rather than e.DisplayInfo to decide whether the
            // legend must close.
            if (DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape && IsLegendShown)
            {
                // Passing false closes the legend without logging a legend up or down event.
                ToggleLegend(false);
            }
        }

        /// <inheritdoc />
        public override void OnViewAppearing()
        {
            base.OnViewAppearing();

            // Covers a page shown again while already in landscape with the legend left open.
            if (DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape && IsLegendShown)
            {
                ToggleLegend(false);
            }
        }

        /// <inheritdoc />
        protected override void TrackViewCreatedEvent()
        {
            base.TrackViewCreatedEvent();

            // Logs the orientation at view creation in the same category as later orientation
            // changes.
            AnalyticsService.TrackEvent("UX Vraagstuk", AnalyticsActionName, DeviceDisplay.MainDisplayInfo.Orientation.ToString());
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Navigates to the legend information page
        /// </summary>
        /// <param name="analyticsPageName">The analytics page name</param>
        public async Task NavigateToLegendInformationAsync(string analyticsPageName)
        {
            var navigationParameters = new GenericInformationViewModelParameters() { Title = "Help", AnalyticsPageName = analyticsPageName, ResourceName = "Legenda" };
            // Pushes the help page modally, passing the title, the analytics page name and the
            // "Legenda" resource as parameters.
            await NavigationService.NavigateAsync<GenericInformationViewModel, GenericInformationViewModelParameters>(navigationParameters, NavigationType.PushModal, true, true);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Example: with IsLegendShown false, a press sets it to true and logs "Reisadvies Legenda
        /// Omhoog"; a second press sets it to false and logs "Reisadvies Legenda Omlaag".
        /// </summary>
        private void ToggleLegend(bool trackAnalyticsEvent = true)
        {
            IsLegendShown = !IsLegendShown;

            if (trackAnalyticsEvent)
            {
                AnalyticsService.TrackEvent("UX Vraagstuk", AnalyticsActionName, string.Format("Reisadvies Legenda {0}", IsLegendShown ? "Omhoog" : "Omlaag"));
            }
        }

        #endregion
    }
}
