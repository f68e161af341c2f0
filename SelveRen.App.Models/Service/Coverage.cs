/*
 * Describes one coverage record: plan, group, member and subscriber identifiers, the relationship
 * and the date range. NetworkId and NetworkName are typed object, so they keep whatever value is
 * assigned without any conversion.
 */
using System;
using SelveRen.App.Models.Service;

namespace SelveRen.App.Models.Service
{
    public class Coverage
    {

        public string BasePlanId { get; set; }
        /// <summary>
        /// Non-nullable, so an unset date holds default(DateTime) instead of null.
        /// </summary>
        public DateTime EffectiveDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public string GroupId { get; set; }
        public string GroupName { get; set; }
        public string GroupNumber { get; set; }
        public string MemberCoverageId { get; set; }
        public string MemberNumber { get; set; }
        public object NetworkId { get; set; }
        public object NetworkName { get; set; }
        public string PlanName { get; set; }
        public string Relationship { get; set; }
        public string SubscriberFirstName { get; set; }
        public string SubscriberLastName { get; set; }
        public string SubscriberNumber { get; set; }
    }
}
