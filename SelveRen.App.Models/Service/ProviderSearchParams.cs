/*
 * Gathers the provider search criteria as settable properties that can all be left unset: strings
 * default to null and the two numbers are int?, so an unset criterion stays distinct from zero.
 */
namespace SelveRen.App.Models.Service
{
    /// <summary>
    /// The provider search query: each property that has a value is sent under its own name.
    /// </summary>
    public class ProviderSearchParams
    {
        public string LastName { get; set; }
        public string OfficeName { get; set; }
        public string ProviderNPI { get; set; }
        public string PrimaryLicenseNumber { get; set; }
        public string OfficeLanguage { get; set; }
        public int? ProviderSpecialtyId { get; set; }
        /// <summary>
        /// IsPCP and InNetwork are strings rather than bools, so they carry whatever text the
        /// caller sets.
        /// </summary>
        public string IsPCP { get; set; }
        public string InNetwork { get; set; }
        public string GroupId { get; set; }
        public string NetworkId { get; set; }
        public string OfficeZip { get; set; }
        public string OfficeCity { get; set; }
        public string OfficeState { get; set; }
        public string OfficeAddress1 { get; set; }
        /// <summary>
        /// A whole number here, while ProviderSearchResult.Distance comes back as double?.
        /// </summary>
        public int? Distance { get; set; }
        public string PanelStatusCode { get; set; }
        public string ContractEffectiveAsOf { get; set; }
    }
}
