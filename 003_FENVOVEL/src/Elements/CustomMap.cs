/*
 * Map control that, on each binding-context change, wires each current pin's info-window click to
 * an embassy's navigation command, then moves the camera to frame the pins once per control
 * instance. OnBindingContextChanged drives both steps in that order: it first resubscribes
 * InfoWindowClicked on every pin, then calls MoveMapToFirstPinObject until a move succeeds and
 * sets movedToPin. A single pin gets a fixed small span, while several pins get a padded bounding
 * box whose longitude span CalculateLngDistance keeps within 180 degrees. When
 * IsPinNavigationDisabled is true, info-window clicks do nothing.
 */
using FENVOVEL.Models.Data;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace FENVOVEL.Elements
{
    /// <summary>
    /// Custom implementation of Map control
    /// </summary>
    public class CustomMap : Map
    {
        //Zoom level to show wider area in order to give user directions for pin navigation
        private const double ZOOM_LEVEL_PROP = 0.05;
        /// <summary>
        /// Defaults to false, so info-window clicks navigate unless a binding turns this on;
        /// bindings write through SetValue and skip the setter's equality check.
        /// </summary>
        public static readonly BindableProperty IsPinNavigationDisabledProperty = BindableProperty.Create(nameof(IsPinNavigationDisabled), typeof(bool), typeof(CustomPin), false);
        /// <summary>
        /// Becomes true after the first camera move, so later binding-context changes do not
        /// reframe the map.
        /// </summary>
        private bool movedToPin;

        public bool IsPinNavigationDisabled
        {
            get => (bool)GetValue(IsPinNavigationDisabledProperty);

            set
            {
                if (IsPinNavigationDisabled == value) { return; }

                SetValue(IsPinNavigationDisabledProperty, value);

                OnPropertyChanged(nameof(IsPinNavigationDisabled));
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            SetMapInfoWindowClickedEvent();

            if (!movedToPin)
            {
                MoveMapToFirstPinObject();
            }
        }

        public void InfoWindowClicked(object sender, PinClickedEventArgs e)
        {
            var pin = sender as CustomPin;

            // Does nothing when the sender is not a CustomPin, when its binding context is not an
            // Embassy, or when navigation is disabled.
            if (pin?.BindingContext is Embassy embassy && !IsPinNavigationDisabled)
            {
                embassy.NavigationCommand.Execute(embassy);
            }
        }

        private void MoveMapToFirstPinObject()
        {
            // On Web the padding factor is five times the constant, 0.25 instead of 0.05.
            double zoomLevel = BraroNix.SystemInfo.SystemInfo.Platform == BraroNix.SystemInfo.Platform.Web ? ZOOM_LEVEL_PROP * 5 : ZOOM_LEVEL_PROP;

            // With no pins nothing moves and movedToPin stays false, so the next binding-context
            // change tries again.
            if (Pins != null && Pins.Count > 0)
            {
                MapSpan region;

                if (Pins.Count == 1)
                {
                    // A single pin is centered with a fixed span of 0.01 × zoomLevel and 0.01
                    // degrees.
                    double longitude = 0.01 * zoomLevel;
                    double lattitude = 0.01;
                    region = new MapSpan(Pins[0].Position, longitude, lattitude);
                }
                else
                {
                    // Sorting each axis separately yields its extremes: First gives the minimum
                    // and Last gives the maximum.
                    var latitudePins = Pins.OrderBy(x => x.Position.Latitude);
                    var longitudePins = Pins.OrderBy(x => x.Position.Longitude);

                    double minimumLatitude = latitudePins.First().Position.Latitude;
                    double minimumLongitude = longitudePins.First().Position.Longitude;
                    double maximumLatitude = latitudePins.Last().Position.Latitude;
                    double maximumLongitude = longitudePins.Last().Position.Longitude;

                    //adds zoom level to show wider area in order to give user directions for pin navigation
                    double calculatedHighLatitude = maximumLatitude + (maximumLatitude - minimumLatitude) * zoomLevel;
                    double latitudeDegrees = calculatedHighLatitude - minimumLatitude;
                    double longitudeDegrees = CalculateLngDistance(maximumLongitude, minimumLongitude);

                    //forces more zoom-out if default zoom setting is higher than pins MapSpan zoom
                    int minimumZoomLevel = 2;

                    // Example, non-Web: latitudes 50 and 52 with longitudes 4 and 6 give a high
                    // latitude of 52.1, spans of 2.1 and 2, a center of 51.05, 5, and final spans
                    // of 2.625 and 2.5.
                    double calculatedHighLongitudeForZoom = calculatedHighLatitude - (latitudeDegrees / 2);
                    double calculatedLowLongitudeForZoom = maximumLongitude - (longitudeDegrees / 2);
                    latitudeDegrees = latitudeDegrees * 1.25;

                    longitudeDegrees = System.Math.Abs(longitudeDegrees) * 1.25;

                    // Each span is raised to at least 2 degrees, so pins that lie close together
                    // still show a wide area.
                    double latitudeDegreesBetweenPins = latitudeDegrees < minimumZoomLevel ? minimumZoomLevel : latitudeDegrees;
                    double longitudeDegreesBetweenPins = longitudeDegrees < minimumZoomLevel ? minimumZoomLevel : longitudeDegrees;

                    region = new MapSpan(new Position(calculatedHighLongitudeForZoom, calculatedLowLongitudeForZoom), latitudeDegreesBetweenPins, longitudeDegreesBetweenPins);
                }
                MoveToRegion(region);

                movedToPin = true;
            }
        }

        /// <summary>
        /// The caller passes sorted extremes, so the difference is never negative and only the -360
        /// correction can apply; 170 and -170 give 340, corrected to -20, and the caller then
        /// centers at 180 with a span of 20 × 1.25.
        /// </summary>
        private double CalculateLngDistance(double highLong, double lowLong)
        {
            double longDif = highLong - lowLong;

            int wrapCorrection = 0;
            if (longDif > 180 || longDif < -180)
            {
                wrapCorrection = longDif > 180 ? -360 : 360;
            }

            return longDif + wrapCorrection;
        }

        private void SetMapInfoWindowClickedEvent()
        {
            if (Pins != null)
            {
                // Only pins present at this moment get the handler; pins added later are not wired
                // until the next binding-context change.
                foreach (var pin in Pins)
                {
                    //to ensure that we dont subscribe more than once
                    pin.InfoWindowClicked -= InfoWindowClicked;
                    pin.InfoWindowClicked += InfoWindowClicked;
                }
            }

        }
    }
}
