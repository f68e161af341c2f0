using System.Collections.Generic;

namespace SelveRen.App.Models.Service
{
    /// <summary>
    /// The offices found by a provider search, nearest first.
    /// </summary>
    public class ProviderSearchResponse
    {
        public IEnumerable<ProviderSearchResult> Results { get; set; }
    }

    /// <summary>
    /// One provider at one office, with its distance in miles from the searched location.
    /// </summary>
    public class ProviderSearchResult
    {
        public string ProviderId { get; set; }
        public string OfficeId { get; set; }
        public int? ContractId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string OfficeName { get; set; }
        public string OfficeAddress1 { get; set; }
        public string OfficeCity { get; set; }
        public string OfficeState { get; set; }
        public string ContactPhone { get; set; }
        public double? Distance { get; set; }
    }
}
