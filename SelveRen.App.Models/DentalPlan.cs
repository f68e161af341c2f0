/*
 * Maps a plan option from JSON, where the displayValue key fills Name and the idValue key fills
 * Id.
 */
using Newtonsoft.Json;

namespace SelveRen.App.Models
{
    public class DentalPlan
    {
        [JsonProperty("displayValue")]
        public string Name { get; set; }

        [JsonProperty("idValue")]
        public string Id { get; set; }
    }
}
