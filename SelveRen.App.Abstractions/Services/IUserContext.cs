/*
 * Holds per-session member state: the member id, the MFA flag, user accesses, and the selected and
 * active coverages. Both coverage properties are read-only and are set together through
 * SetMemberCoverages; ClearContext empties the context.
 */
using System.Collections.Generic;
using SelveRen.App.Models.Service;

namespace SelveRen.App.Abstractions.Services
{
    public interface IUserContext
    {
        string MemberId { get; set; }
        bool EnabledMFA {get;set;}
        MemberCoverage SelectedMemberCoverage { get; }
        IEnumerable<MemberCoverage> ActiveMemberCoverages { get; }
        UserAccesses UserAccesses{ get; set; }
        void SetMemberCoverages(MemberCoverage selectedMemberCoverage, IEnumerable<MemberCoverage> activeMemberCoverages);
        void ClearContext();
    }
}
