/*
 * Holds the full profile of one dentist and office for a details view: identity, licensing,
 * languages, accessibility, transport, training, hours and contact. Hours come in two forms, a
 * single text line for today and a dictionary keyed by DayOfWeek. FullName and Address are
 * computed on each read from the stored fields, and unlike in Dentist they carry no JsonIgnore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelveRen.App.Models.Service;

namespace SelveRen.App.Models
{
    public class DentistDetails
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string NPI { get; set; }
        public string ProviderLicense { get; set; }
        public bool AcceptingNewMembers { get; set; }
        public string AgesSeen { get; set; }
        public string WebAddressURL { get; set; }
        public string ProviderLanguages { get; set; }
        public string FullName => FirstName + " " + LastName;
        public string OfficeLanguages { get; set; }
        /// <summary>
        /// Nullable, so an unknown value stays distinct from false.
        /// </summary>
        public bool? SpecialNeeds { get; set; }
        public string PublicTransportationAvailable { get; set; }
        public string SpecialTraining { get; set; }
        public string InstitutionalAffiliations { get; set; }
        public string TodayDaysAndHoursOfOperation { get; set; }
        /// <summary>
        /// The class never creates this dictionary, so it is null until assigned, and any day may
        /// be absent from it.
        /// </summary>
        public Dictionary<DayOfWeek, string> DaysAndHoursOfOperation { get; set; }
        public string ProviderId { get; set; }
        public string OfficeId { get; set; }
        public string OfficeState { get; set; }
        public string OfficeName { get; set; }
        public string OfficeAddress1 { get; set; }
        public string OfficeCity { get; set; }
        public string PhoneNumber { get; set; }

        public string Address
        {
            get
            {
                string[] address =
                {
                    OfficeName,
                    OfficeAddress1,
                    OfficeCity,
                    OfficeState
                };
                // Joins office name, street, city and state in that order with ", " after dropping
                // null or empty parts; for example "A", null, "B", "" gives "A, B".
                var validAddress = address.Where(s => !string.IsNullOrEmpty(s));
                return string.Join(", ", validAddress);
            }
        }
    }
}
