/*
 * A map that wires each current pin's info-window tap to an embassy's navigation command and zooms
 * to fit the pins. Every binding-context change rehooks the tap handlers. Until a first successful
 * move, it also computes a region from the pins' extent. A single pin gets a fixed small span, and
 * several pins get their bounding box, widened and centred, with the longitude distance wrapped
 * across the antimeridian. IsPinNavigationDisabled blocks navigation without unhooking anything.
 */
using System.Linq;
using BraroNix.SystemInfo;
using Microsoft.Maui.Controls.Maps;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Maps;
using Map = Microsoft.Maui.Controls.Maps.Map;


namespace FENVOVEL.Elements
{
    public class CustomMap : Map
    {
        #region -- Private Members --

        /// <summary>
        /// Set only after MoveToRegion has run with at least one pin, so later binding-context
        /// changes keep the current view; if there are no pins yet, the next change tries again.
        /// </summary>
        private bool _movedToPin;
        #endregion

        #region -- Public Properties --
        public bool IsPinNavigationDisabled
        {
            get => (bool)GetValue(IsPinNavigationDisabledProperty);
            set => SetValue(IsPinNavigationDisabledProperty, value);
        }

        #endregion

        #region -- Public Bindable Properties --

        /// <summary>
        /// Two-way bool, false by default; when true, tapping a pin's info window does nothing.
        /// </summary>
        public static readonly BindableProperty IsPinNavigationDisabledProperty =
            BindableProperty.Create(
                propertyName: nameof(IsPinNavigationDisabled),
                returnType: typeof(bool),
                declaringType: typeof(CustomPin),
                defaultValue: false,
                defaultBindingMode: BindingMode.TwoWay);

        #endregion

        #region -- Overrides --

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            SetMapInfoWindowClickedEvent();

            if (!_movedToPin)
                MoveMapToFirstPinObject();
        }

        #endregion

        #region -- Public Helpers --

            /// <summary>
            /// Runs the embassy's own NavigationCommand with the embassy as parameter, but only for
            /// a CustomPin whose BindingContext is an Embassy and while navigation is enabled; any
            /// other sender is ignored.
            /// </summary>
            public void InfoWindowClicked(object sender, PinClickedEventArgs e) {         
                    
                if (sender is CustomPin pin && pin.BindingContext is Models.Data.Embassy embassy && !IsPinNavigationDisabled)
                    embassy.NavigationCommand.Execute(embassy);

            }

        #endregion

        #region -- Private helper --

        /// <summary>
        /// Move to first pin object.
        /// </summary>
        ///
        private void MoveMapToFirstPinObject()
        {
            // The same factor serves twice below: as the single-pin latitude multiplier and as the
            // extra top margin for several pins.
            var mapMarginPercentage = SystemInfo.Platform == BraroNix.SystemInfo.Platform.Android ? .25 : .05;
            if (Pins != null && Pins.Count > 0)
            {
                MapSpan region;
                if (Pins.Count == 1)
                {
                    // With one pin, the span is 0.0025 degrees of latitude on Android and 0.0005
                    // elsewhere, by 0.01 of longitude, centred on the pin.
                    var latde = 0.01 * mapMarginPercentage;
                    var londe = 0.01;
                    region = new MapSpan(Pins[0].Location, latde, londe);
                }
                else
                {
                    var yPointList = Pins.OrderBy(x => x.Location.Latitude);
                    var xPointList = Pins.OrderBy(x => x.Location.Longitude);

                    var lowLat = yPointList.First().Location.Latitude;
                    var lowLong = xPointList.First().Location.Longitude;
                    var highLat = yPointList.Last().Location.Latitude;
                    var highLong = xPointList.Last().Location.Longitude;

                    //Add extra margin to map so the furthest pin aren't on the map borders
                    highLat += (highLat - lowLat) * mapMarginPercentage;

                    // On Android with latitudes 10 and 20, highLat has become 22.5, so the span is
                    // 12.5, the centre 16.25, and the span after widening by 1.25 is 15.625.
                    var latde = highLat - lowLat;
                    var londe = CalculateLngDistance(highLong, lowLong);

                    var centerLat = highLat - (latde / 2);
                    // A wrapped, negative longitude distance moves the centre past highLong:
                    // longitudes -170 and 170 give a distance of -20, so the centre is 180.
                    var centerLong = highLong - (londe / 2);

                    latde *= 1.25;
                    londe = Math.Abs(londe) * 1.25;

                    // Both spans are floored at 2 degrees, so tightly grouped pins still get a
                    // region of at least 2 by 2 degrees.
                    int minValue = 2;
                    var finalLat = latde < minValue ? minValue : latde;
                    var finalLon = londe < minValue ? minValue : londe;

                    region = new MapSpan(
                        new Location(centerLat, centerLong),
                        finalLat,
                        finalLon);
                }

                MoveToRegion(region);

                _movedToPin = true;
            }
        }

        /// <summary>
        /// Calculates the longitude distance.
        /// </summary>
        /// <returns>The longitude distance.</returns>
        /// <param name="highLong">High long.</param>
        /// <param name="lowLong">Low long.</param>
        private double CalculateLngDistance(double highLong, double lowLong)
        {
            // Differences beyond ±180 degrees are shifted by 360 so the shorter way round is
            // measured; 340 becomes -20, while 100 stays 100.
            var lngDistance = highLong - lowLong;
            var wrapCorrection = 0;
            if (lngDistance > 180 || lngDistance < -180)
            {
                wrapCorrection = lngDistance > 180 ? -360 : 360;
            }

            return lngDistance + wrapCorrection;
        }

        /// <summary>
        /// Sets the map info window clicked event.
        /// </summary>
        private void SetMapInfoWindowClickedEvent()
        {
            if (Pins != null)
            {
                foreach (var pin in Pins)
                {
                    // Removing the handler before adding it means repeated binding changes leave
                    // each pin with exactly one handler.
                    pin.InfoWindowClicked -= InfoWindowClicked;
                    pin.InfoWindowClicked += InfoWindowClicked;
                }
            }
        }

        #endregion
    }
}
