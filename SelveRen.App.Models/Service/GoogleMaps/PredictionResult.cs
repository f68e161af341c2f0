using System.Collections.Generic;
using Newtonsoft.Json;

namespace SelveRen.App.Models.Service.GoogleMaps
{
    /// <summary>
    /// The answer of the place autocomplete service.
    /// </summary>
    public class PredictionResult
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("predictions")]
        public IEnumerable<Prediction> Predictions { get; set; }
    }

    /// <summary>
    /// One suggested place.
    /// </summary>
    public class Prediction
    {
        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("place_id")]
        public string PlaceId { get; set; }
    }
}
