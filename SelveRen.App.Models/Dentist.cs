/*
 * Describes one dentist search result with name, office, contact, distance and map position.
 * FullName and Address are computed on each read and marked JsonIgnore, so Newtonsoft.Json leaves
 * them out of serialized output.
 */
using System.Linq;
using Newtonsoft.Json;

namespace SelveRen.App.Models
{
    public class Dentist
    {
        public int Id { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        /// <summary>
        /// Keeps the joining space even when a part is null, so with both names null the result is
        /// a single space.
        /// </summary>
        [JsonIgnore]
        public string FullName => FirstName + " " + LastName;

        public string OfficeState { get; set; }

        public string OfficeName { get; set; }

        public string OfficeAddress1 { get; set; }

        [JsonIgnore]
        public string Address
        {
            get
            {
                var address = new[]
                {
                    this.OfficeName,
                    this.OfficeAddress1,
                    this.OfficeCity,
                    this.OfficeState
                };

                // Null or empty parts are dropped before joining, so the parts null, "A", "", "B"
                // give "A, B", and all empty give an empty string.
                var validAddress = address.Where(s => !string.IsNullOrEmpty(s));
                return string.Join(", ", validAddress);
            }
        }

        public string OfficeCity { get; set; }
        public string PhoneNumber { get; set; }
        public float Distance { get; set; }
        public string ImageUrl { get; set; }
        public Location Position { get; set; }
        public string CenterName { get; set; }
        public string ProviderId { get; set; }
        public string OfficeId { get; set; }
        /// <summary>
        /// Nullable, unlike the string ids, so a missing contract id stays null rather than zero.
        /// </summary>
        public int? ContractId { get; set; }
    }
}
