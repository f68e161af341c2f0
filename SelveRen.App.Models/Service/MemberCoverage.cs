/*
 * Holds one active coverage as settable properties with no logic of its own: its identifiers, plan
 * and group names, the subscriber's name, the coverage date window, the coverage-level options,
 * and a current and a future PcpInfo.
 */
using System;

namespace SelveRen.App.Models.Service
{
    /// <summary>
    /// One active coverage of the member, with its primary-dentist assignments.
    /// </summary>
    public class MemberCoverage
    {
        public string MemberCoverageId { get; set; }
        public string MemberNumber { get; set; }
        public string PlanName { get; set; }
        public string GroupName { get; set; }
        public string Relationship { get; set; }
        public string SubscriberFirstName { get; set; }
        public string SubscriberLastName { get; set; }
        /// <summary>
        /// Both coverage dates are non-nullable, so a value that is never set stays
        /// DateTime.MinValue.
        /// </summary>
        public DateTime EffectiveDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public CoveragePcpOptions CoveragePcpOptions { get; set; }
        public PcpInfo CurrentPcpInfo { get; set; }
        public PcpInfo FuturePcpInfo { get; set; }
    }
}
