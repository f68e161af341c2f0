/*
 * Holds the signed-in member's state in settable properties. Coverages change only through
 * SetMemberCoverages, which replaces the selected and the active sets in one call. ClearContext
 * resets everything and leaves ActiveMemberCoverages empty rather than null.
 */
using System.Collections.Generic;
using System.Linq;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Models.Service;

namespace SelveRen.App.Core.Services
{
    /// <summary>
    /// The signed-in member's id, coverages and accesses, shared by every screen.
    /// </summary>
    public class UserContext : IUserContext
    {
        public string MemberId { get; set; }

        public bool EnabledMFA { get; set; }

        public MemberCoverage SelectedMemberCoverage { get; private set; }

        /// <summary>
        /// Starts empty, not null, so callers can enumerate it before coverages are loaded.
        /// </summary>
        public IEnumerable<MemberCoverage> ActiveMemberCoverages { get; private set; } = Enumerable.Empty<MemberCoverage>();

        public UserAccesses UserAccesses { get; set; }

        /// <summary>
        /// Neither argument is checked; a null active list is stored as null.
        /// </summary>
        public void SetMemberCoverages(MemberCoverage selectedMemberCoverage, IEnumerable<MemberCoverage> activeMemberCoverages)
        {
            SelectedMemberCoverage = selectedMemberCoverage;
            ActiveMemberCoverages = activeMemberCoverages;
        }

        public void ClearContext()
        {
            MemberId = null;
            EnabledMFA = false;
            UserAccesses = null;
            SetMemberCoverages(null, Enumerable.Empty<MemberCoverage>());
        }
    }
}
