/*
 * Serializable embassy or agency record: identity, map labels, coordinates, agency type, contact
 * details, and opening times for both general and consular services. Position derives a map
 * coordinate from the stored values and NavigationCommand is assigned at runtime; Newtonsoft skips
 * both.
 */
using FENVOVEL.Enums;
using FENVOVEL.Models.Data.Content;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms.Maps;
using AgencyType = FENVOVEL.Models.Enums.AgencyType;

namespace FENVOVEL.Models.Data
{
    public class Embassy
    {
        public int Id { get; set; }
        public int Order { get; set; }
        public string Title { get; set; }
        public string CanonicalUrl { get; set; }

        public string MapTitle { get; set; }
        public string MapDescription { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }

        public string Function { get; set; }
        public string AgencyHead { get; set; }

        public AgencyType AgencyType { get; set; }

        public IList<string> Address { get; set; }
        /// <summary>
        /// Opening times are held both as typed content items and in raw form in RawOpeningTimes.
        /// </summary>
        public IList<IContentItem> OpeningTimes { get; set; }
        public string RawOpeningTimes { get; set; }
        public IList<string> TelephoneNumbers { get; set; }
        public string FaxNumber { get; set; }
        public string EmailAddress { get; set; }

        public IList<IContentItem> ConsularOpeningTimes { get; set; }
        public string RawConsularOpeningTimes { get; set; }
        public IList<string> ConsularTelephoneNumbers { get; set; }
        public string ConsularFaxNumber { get; set; }
        public string ConsularEmailAddress { get; set; }

        public string TimeDifferenceWithNl { get; set; }
        public string EmergencyInfo { get; set; }
        public string Register { get; set; }

        [JsonIgnore]
        public Position? Position
        {
            get
            {
                // A position results only when both coordinates are present and MapTitle is
                // non-empty; latitude 52.1 and longitude 4.3 with an empty MapTitle give null.
                return Latitude.HasValue && Longitude.HasValue && !string.IsNullOrEmpty(MapTitle)
                    ? new Position(Latitude.Value, Longitude.Value)
                    : (Position?)null;
            }
        }

        /// <summary>
        /// CustomMap executes this command, with the embassy as parameter, when a pin bound to this
        /// embassy has its info window clicked.
        /// </summary>
        [JsonIgnore]
        public ICommand NavigationCommand { get; set; }
    }
}
