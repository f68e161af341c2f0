/*
 * Looks up the group id of the member coverage the user has selected. Active coverages are fetched
 * through the cache under a key built from the member id, so repeat lookups for the same member
 * reuse one API call.
 */
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Abstractions.Util;
using SelveRen.App.Models.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SelveRen.App.Core.Services
{
    public partial class ApiManagerService : IApiManagerService
    {
        private async Task<IEnumerable<Coverage>> GetCoveragesAsync(string memberId)
        {
            return await _cache.GetOrFetch(
                $"GetCoverages:{memberId}",
                () => _apiService.GetActiveCoveragesAsync(memberId)).ConfigureAwait(false);
        }

        public async Task<string> GetGroupIdAsync()
        {
            var coverages = await GetCoveragesAsync(MemberId).ConfigureAwait(false);
            // Returns null when the coverage list is null or no entry matches the selected
            // coverage id.
            return coverages?.FirstOrDefault(x => x.MemberCoverageId == _userContext.SelectedMemberCoverage.MemberCoverageId)?.GroupId;
        }
    }
}
