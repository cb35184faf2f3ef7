/*
 * Describes one embassy or other agency. It holds identity and order, map labels, optional
 * coordinates, head and function, address, time difference, and separate general and consular
 * opening times, phone numbers, fax and e-mail. Opening times are kept both as parsed content
 * items and as raw text.
 */
using System.Windows.Input;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.Enums;
using Newtonsoft.Json;

namespace FENVOVEL.Models.Data;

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
    
    /// <summary>
    /// Returns a Location only when both coordinates are present and MapTitle is non-empty;
    /// otherwise it returns null. For example, coordinates without a map title still give null.
    /// Each read builds a new Location.
    /// </summary>
    [JsonIgnore]
    public Microsoft.Maui.Devices.Sensors.Location Position => Latitude.HasValue && Longitude.HasValue && !string.IsNullOrEmpty(MapTitle)
        ? new Microsoft.Maui.Devices.Sensors.Location(Latitude.Value, Longitude.Value)
        : null;

    [JsonIgnore]
    public ICommand NavigationCommand { get; set; }
}
