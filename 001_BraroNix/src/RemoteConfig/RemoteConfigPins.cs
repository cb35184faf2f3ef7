/*
 * JSON shape of pin data held in remote config. It is a list of domains, each with a URL and pins,
 * and each pin has a hash and an end date kept unparsed as text.
 */
using System.Text.Json.Serialization;

namespace BraroNix.RemoteConfig
{
    public class RemoteConfigPins
    {
        [JsonPropertyName("domains")]
        public Domain[] Domains { get; set; }
    }

    public class Domain
    {
        [JsonPropertyName("url")]
        public Uri Url { get; set; }

        [JsonPropertyName("pins")]
        public Pin[] Pins { get; set; }
    }

    public class Pin
    {
        [JsonPropertyName("hash")]
        public string Hash { get; set; }

        [JsonPropertyName("endDate")]
        public string EndDate { get; set; }
    }
}
