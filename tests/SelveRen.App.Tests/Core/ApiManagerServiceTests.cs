/*
 * Checks ApiManagerService against a fake member API, a real UserContext and an in-memory cache.
 * The coverage selected on the user context decides which fetched coverage supplies the group id
 * and the benefits document. The fake counts coverage fetches, so a test can show that the list is
 * fetched once and reused when the selection changes. Missing coverage or member must fail before
 * any API call. Office transfer answers must map to an exception, pass through unchanged, or
 * return as a result.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Services;
using SelveRen.App.Core.Util;
using SelveRen.App.Models;
using SelveRen.App.Models.Exceptions;
using SelveRen.App.Models.Service;
using Xunit;

namespace SelveRen.App.Tests.Core
{
    public class ApiManagerServiceTests
    {
        private readonly FakeApiService _api = new FakeApiService();
        private readonly UserContext _userContext = new UserContext();
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with a fresh manager,
        /// cache, fake and user context.
        /// </summary>
        private readonly ApiManagerService _manager;

        public ApiManagerServiceTests()
        {
            var builder = new ConfigurationBuilder();
            // The benefits URL in the first test is built from this authority under https.
            builder.Add("memberapi_authority", "localhost:5001");
            _manager = new ApiManagerService(_api, null, new InMemoryCache(), _userContext, builder.Build());
            // The member id is set only after the manager exists, so the manager must read it from
            // the shared context at call time.
            _userContext.MemberId = "M1";
        }

        private void Select(string memberCoverageId) =>
            _userContext.SetMemberCoverages(new MemberCoverage { MemberCoverageId = memberCoverageId }, new MemberCoverage[0]);

        [Fact]
        public async Task TheSelectedCoverageChoosesGroupAndBenefitsDocumentAndCoveragesAreFetchedOnce()
        {
            // The space in the second base plan id checks escaping: "P 2" must appear as P%202 in
            // the URL.
            _api.Coverages = new[]
            {
                new Coverage { MemberCoverageId = "C1", GroupId = "G1", BasePlanId = "P1" },
                new Coverage { MemberCoverageId = "C2", GroupId = "G2", BasePlanId = "P 2" },
            };

            Select("C2");
            Assert.Equal("G2", await _manager.GetGroupIdAsync());
            Assert.Equal("https://localhost:5001/benefits/P%202/document?memberCoverageId=C2", await _manager.GetBenefitsUrlAsync());
            // Changing the selection to C1 must pick the other coverage from the cached list, and
            // with the document reported unavailable the URL is null. A coverage call count of 1
            // shows that no second fetch happened.
            Select("C1");
            _api.DocumentAvailable = false;
            Assert.Null(await _manager.GetBenefitsUrlAsync());
            Assert.Equal(1, _api.CoverageCalls);
        }

        [Fact]
        public async Task NoSelectedCoverageOrMemberThrowsTheirExceptions()
        {
            // No coverage was selected, but the member id is still set, so only
            // NoCoverageException applies. Reaching the fake would throw NotSupportedException
            // instead, so the check must come before the API call.
            await Assert.ThrowsAsync<NoCoverageException>(() => _manager.GetDependentsUtilizationAsync());
            // Clearing the context also removes the member id, which makes NoMemberException the
            // expected failure.
            _userContext.ClearContext();
            await Assert.ThrowsAsync<NoMemberException>(() => _manager.GetProfileAsync());
        }

        [Fact]
        public async Task AnOfficeTransferRefusalThrowsItsAnswerAndAnErrorStatusIsNoSuccess()
        {
            // A response with an ErrorMessage is a refusal, and its whole server response comes
            // back on the exception, including the provider id.
            _api.TransferAnswer = () => Task.FromResult(new OfficeTransferErrorResponse { ErrorMessage = "Not accepting", MemberProviderId = "7" });
            var refused = await Assert.ThrowsAsync<OfficeTransferErrorException>(() => _manager.RequestOfficeTransferAsync(new OfficeTransferRequest()));
            Assert.Equal("7", refused.ServerError.MemberProviderId);

            // The fake throws directly, before any task exists, and the manager must let the same
            // RestClientException type through.
            _api.TransferAnswer = () => throw new RestClientException("", HttpStatusCode.InternalServerError);
            await Assert.ThrowsAsync<RestClientException>(() => _manager.RequestOfficeTransferAsync(new OfficeTransferRequest()));

            // A response with no ErrorMessage returns as a normal result instead of throwing.
            _api.TransferAnswer = () => Task.FromResult(new OfficeTransferErrorResponse());
            Assert.Null((await _manager.RequestOfficeTransferAsync(new OfficeTransferRequest())).ErrorMessage);
        }

        /// <summary>
        /// The member API as far as these tests call it.
        /// </summary>
        private class FakeApiService : IApiService
        {
            public IEnumerable<Coverage> Coverages { get; set; }
            public int CoverageCalls { get; private set; }
            /// <summary>
            /// True by default, so the first benefits lookup finds a document.
            /// </summary>
            public bool DocumentAvailable { get; set; } = true;
            /// <summary>
            /// Called on every transfer request, so each test can swap the answer or make it throw.
            /// </summary>
            public Func<Task<OfficeTransferErrorResponse>> TransferAnswer { get; set; }

            public Task<IEnumerable<Coverage>> GetActiveCoveragesAsync(string memberId)
            {
                CoverageCalls++;
                return Task.FromResult(Coverages);
            }

            public Task<bool> CheckAvailableBenefitsAsync(string basePlanId, string memberCoverageId) => Task.FromResult(DocumentAvailable);

            public Task<OfficeTransferErrorResponse> RequestOfficeTransferAsync(OfficeTransferRequest officeTransferRequest) => TransferAnswer();

            /// <summary>
            /// These members throw NotSupportedException, so a test fails if the manager calls an
            /// API method the test did not expect.
            /// </summary>
            public Task<IEnumerable<ProviderSearchResult>> SearchProvidersAsync(ProviderSearchParams providerSearchParams) => throw new NotSupportedException();
            public Task<DentistDetailsDTO> GetProviderAsync(string providerId, string officeId, string contractId) => throw new NotSupportedException();
            public Task<IEnumerable<DentalPlan>> GetDentalPlansAsync() => throw new NotSupportedException();
            public Task<UtilizationResponse> GetDependentsUtilizationAsync(string memberId, string coverageId, string dependentCoverageId) => throw new NotSupportedException();
            public Task<UtilizationResponse> GetMemberUtilizationAsync(string memberId, string coverageId) => throw new NotSupportedException();
            public Task<MemberResponse> GetProfileAsync(string memberId) => throw new NotSupportedException();
            public Task<IDCard> GetIDCardAsync(string memberId, string memberCoverageId, DateTime effectiveDate, DateTime expirationDate) => throw new NotSupportedException();
            public Task<DependentsResponse> GetDependentsAsync(string memberId, string coverageId, DateTime effectiveDate, DateTime expirationDate) => throw new NotSupportedException();
            public Task<ContentResponse> GetBenefitDocumentAsync(string basePlanId, string memberCoverageId) => throw new NotSupportedException();
            public Task<MobileConfigDto> GetLatestVersionAsync() => throw new NotSupportedException();
            public Task RequestPrintedIDCardAsync(RequestPrintedIDCard requestIDCard) => throw new NotSupportedException();
            public Task<UserAccesses> GetUserAccessListAsync(string memberCoverageId) => throw new NotSupportedException();
            public Task<string> GetHpsUriAsync(string memberCoverageId) => throw new NotSupportedException();
        }
    }
}
