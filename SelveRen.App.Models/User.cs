/*
 * Holds a member's basic profile and can build one from a decoded ID token payload.
 */
using SelveRen.App.Models.Service;
using Newtonsoft.Json;
using System.Linq;

namespace SelveRen.App.Models
{
    public class User
    {
        public string MemberId { get; set; }

        public string FirstName { get; set; }

        /// <summary>
        /// Newtonsoft.Json skips this property, and it is rebuilt from the two name fields on each
        /// read.
        /// </summary>
        [JsonIgnore]
        public string FullName => FirstName + " " + LastName;

        public string LastName { get; set; }

        public string Email { get; set; }

        public string ImageUrl { get; set; }
        public bool? EnabledMFA { get; set; }

        /// <summary>
        /// Returns null for a null payload. Otherwise Email is the first entry of Emails, or null
        /// when that list is null or empty, and ImageUrl always starts null.
        /// </summary>
        public static User FromIDTokenPayload(IDTokenPayload payload)
        {
            if (payload == null)
            {
                return null;
            }

            return new User
            {
                Email = payload.Emails?.FirstOrDefault(),
                FirstName = payload.FirstName,
                LastName = payload.LastName,
                MemberId = payload.MemberId,
                EnabledMFA = payload.EnabledMFA,
                ImageUrl = null
            };
        }
    }
}
