using System.Collections.Generic;
using Newtonsoft.Json;

namespace SelveRen.App.Models.Service.GoogleMaps
{
    /// <summary>
    /// The answer of the geocoding service: a status and its results.
    /// </summary>
    public class GeocodeResponse
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("results")]
        public IEnumerable<GeocodeResponseResult> Results { get; set; }
    }

    /// <summary>
    /// One geocoded place.
    /// </summary>
    public class GeocodeResponseResult
    {
        [JsonProperty("address_components")]
        public IEnumerable<AddressComponent> AddressComponents { get; set; }

        [JsonProperty("formatted_address")]
        public string FormattedAddress { get; set; }

        [JsonProperty("place_id")]
        public string PlaceId { get; set; }

        [JsonProperty("geometry")]
        public Geometry Geometry { get; set; }
    }

    /// <summary>
    /// The geometry of a geocoded place.
    /// </summary>
    public class Geometry
    {
        [JsonProperty("location")]
        public GeometryLocation Location { get; set; }
    }

    /// <summary>
    /// A coordinate pair as the geocoding service names it.
    /// </summary>
    public class GeometryLocation
    {
        [JsonProperty("lat")]
        public double Latitude { get; set; }

        [JsonProperty("lng")]
        public double Longitude { get; set; }
    }

    /// <summary>
    /// One part of an address, tagged by its types.
    /// </summary>
    public class AddressComponent
    {
        [JsonProperty("long_name")]
        public string LongName { get; set; }

        [JsonProperty("short_name")]
        public string ShortName { get; set; }

        [JsonProperty("types")]
        public IEnumerable<string> Types { get; set; }
    }
}
