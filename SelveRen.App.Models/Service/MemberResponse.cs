using System.Collections.Generic;

namespace SelveRen.App.Models.Service
{
    /// <summary>
    /// The member's profile: contact details and active coverages.
    /// </summary>
    public class MemberResponse
    {
        public MemberInfo MemberInfo { get; set; }
        public IEnumerable<MemberCoverage> ActiveMemberCoverages { get; set; }
    }

    /// <summary>
    /// The member's personal and contact details.
    /// </summary>
    public class MemberInfo
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DateOfBirth { get; set; }
        public string Email { get; set; }
        public string Address1 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string CellPhone { get; set; }
        public string WorkPhone { get; set; }
        public string HomePhone { get; set; }
    }
}
