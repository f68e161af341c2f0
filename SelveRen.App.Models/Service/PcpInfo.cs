/*
 * Describes one primary-dentist assignment as settable data: its assignment, provider, office and
 * contract identifiers, the office's name, address and phone, an optional date window and the
 * assignment-level options.
 */
using System;

namespace SelveRen.App.Models.Service
{
    /// <summary>
    /// A primary-dentist assignment of a coverage.
    /// </summary>
    public class PcpInfo
    {
        public string MemberProviderId { get; set; }
        public string ProviderId { get; set; }
        public string ProviderName { get; set; }
        public string ProviderNumber { get; set; }
        public string OfficeId { get; set; }
        public string OfficeName { get; set; }
        public string OfficeAddress1 { get; set; }
        public string OfficeCity { get; set; }
        public string OfficeState { get; set; }
        public string ContactPhone { get; set; }
        public string ContractId { get; set; }
        /// <summary>
        /// Both dates are nullable, so an assignment may have no start or no end date, and readers
        /// must handle null.
        /// </summary>
        public DateTime? PcpEffectiveDate { get; set; }
        public DateTime? PcpExpirationDate { get; set; }
        public MemberPcpOptions MemberPcpOptions { get; set; }
    }

    /// <summary>
    /// Assignment-level primary-dentist and office transfer options.
    /// </summary>
    public class MemberPcpOptions
    {
        public string PcpRequiredField { get; set; }
        public string PcpEffectiveRule { get; set; }
        /// <summary>
        /// When true, an office transfer may be offered for this single assignment.
        /// </summary>
        public bool ShowOfficeTransferOptionPcpLevel { get; set; }
    }
}
