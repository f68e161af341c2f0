using System.Collections.Generic;

namespace SelveRen.App.Models.Service
{
    /// <summary>
    /// A provider with the offices they work at, as the member API sends it.
    /// </summary>
    public class DentistDetailsDTO
    {
        public ProviderInfo ProviderInfo { get; set; }
        public IEnumerable<ProviderLanguage> Languages { get; set; }
        public IEnumerable<ProviderOffice> ProviderOffices { get; set; }
        public Contract Contract { get; set; }
        public IEnumerable<AdditionalService> AdditionalServices { get; set; }
    }

    /// <summary>
    /// The provider's own details.
    /// </summary>
    public class ProviderInfo
    {
        public string ProviderId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string NPI { get; set; }
        public string ProviderNumber { get; set; }
        public string AgesSeen { get; set; }
        public string WebAddressUrl { get; set; }
        public string SpecialNeeds { get; set; }
        public string PublicTransportation { get; set; }
        public string InstitutionalAffiliations { get; set; }
        public IEnumerable<string> SpecialTrainings { get; set; }
    }

    /// <summary>
    /// A language and whether it is the primary or a secondary one.
    /// </summary>
    public class ProviderLanguage
    {
        public string LanguageName { get; set; }
        public string LanguageUse { get; set; }
    }

    /// <summary>
    /// One office of the provider and the languages spoken there.
    /// </summary>
    public class ProviderOffice
    {
        public OfficeInfo OfficeInfo { get; set; }
        public IEnumerable<ProviderLanguage> ProviderOfficeLanguages { get; set; }
    }

    /// <summary>
    /// An office's address, phone, access and weekly hours ("HH:mm" text, empty when closed).
    /// </summary>
    public class OfficeInfo
    {
        public string OfficeId { get; set; }
        public string OfficeName { get; set; }
        public string Address1 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ContactPhone { get; set; }
        public string WheelchairAccess { get; set; }
        public string SundayStart { get; set; }
        public string SundayEnd { get; set; }
        public string MondayStart { get; set; }
        public string MondayEnd { get; set; }
        public string TuesdayStart { get; set; }
        public string TuesdayEnd { get; set; }
        public string WednesdayStart { get; set; }
        public string WednesdayEnd { get; set; }
        public string ThursdayStart { get; set; }
        public string ThursdayEnd { get; set; }
        public string FridayStart { get; set; }
        public string FridayEnd { get; set; }
        public string SaturdayStart { get; set; }
        public string SaturdayEnd { get; set; }
    }
}
