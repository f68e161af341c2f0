using System.Collections.Generic;
using Newtonsoft.Json;

namespace SelveRen.App.Models
{
    /// <summary>
    /// The claims of the sign-in ID token that User is built from.
    /// </summary>
    public class IDTokenPayload
    {
        [JsonProperty("emails")]
        public IEnumerable<string> Emails { get; set; }

        [JsonProperty("given_name")]
        public string FirstName { get; set; }

        [JsonProperty("family_name")]
        public string LastName { get; set; }

        [JsonProperty("extension_MemberId")]
        public string MemberId { get; set; }

        [JsonProperty("extension_EnabledMFA")]
        public bool? EnabledMFA { get; set; }
    }
}
