using System.Collections.Generic;

namespace SelveRen.App.Models.Service
{
    /// <summary>
    /// Asks to move the member's primary-dentist assignments to another office.
    /// </summary>
    public class OfficeTransferRequest
    {
        public string MemberId { get; set; }
        public string MemberCoverageId { get; set; }
        public string CoverageEffectiveDate { get; set; }
        public string CoverageExpirationDate { get; set; }
        public List<OfficeTransferAssignment> OfficeTransferAssignments { get; set; }
    }

    /// <summary>
    /// One assignment and the provider's office it moves to.
    /// </summary>
    public class OfficeTransferAssignment
    {
        public string MemberProviderId { get; set; }
        public string ProviderId { get; set; }
        public string OfficeId { get; set; }
    }

    /// <summary>
    /// Why a transfer was refused and for which assignment; empty when it went through.
    /// </summary>
    public class OfficeTransferErrorResponse
    {
        public string ErrorMessage { get; set; }
        public string MemberProviderId { get; set; }
    }
}
