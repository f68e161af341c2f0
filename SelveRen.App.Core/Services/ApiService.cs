/*
 * Wraps the member REST API behind typed calls. Each method checks its required ids, builds a
 * route and an optional query such as an api-version, and sends the request through a client from
 * the rest client factory. Calls for profiles, utilization, ID cards, dependents, access lists,
 * coverages, configuration and office transfer use the Api client with the signed-in user's token.
 * Provider search, provider details, benefit documents and dental plans go through
 * GetClientForPublicAccessAsync, so they also work before sign-in. Responses come back either as
 * the deserialized DTO or unwrapped from their Results or MobileConfig wrapper.
 */
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Abstractions.RestClient;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Models;
using SelveRen.App.Models.Exceptions;
using SelveRen.App.Models.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace SelveRen.App.Core.Services
{
    public class ApiService : IApiService
    {
        /// <summary>
        /// Supplies the signed-in state and the access token read on each request.
        /// </summary>
        private readonly IAuthenticationService _authenticationService;
        private readonly IRestClientFactory _restClientFactory;
        private readonly IPublicAuthenticator _publicAuthenticator;

        /// <summary>
        /// Asks the factory for a client on every read instead of keeping one, so each call uses
        /// whatever token the authentication service holds at that moment.
        /// </summary>
        public IRestClient Api => _restClientFactory?.GetClient("MemberApi", _authenticationService.AccessToken);

        public ApiService(IAuthenticationService authenticationService, IRestClientFactory restClientFactory, IPublicAuthenticator publicAuthenticator, IConfiguration configuration)
        {
            _authenticationService = authenticationService;
            _restClientFactory = restClientFactory;
            _publicAuthenticator = publicAuthenticator;
        }

        /// <summary>
        /// Turns the search parameters into query pairs and returns only the Results part of the
        /// response.
        /// </summary>
        public async Task<IEnumerable<ProviderSearchResult>> SearchProvidersAsync(ProviderSearchParams providerSearchParams)
        {
            var query = providerSearchParams.ToQueryParams();

            var restClient = await GetClientForPublicAccessAsync().ConfigureAwait(false);
            var result = await restClient.GetAsync<ProviderSearchResponse>("providers/search", query).ConfigureAwait(false);

            return result.Results;
        }

        /// <summary>
        /// Provider and office ids are required and form the route, while the contract id is
        /// optional and is sent as a query value only when non-empty.
        /// </summary>
        public async Task<DentistDetailsDTO> GetProviderAsync(string providerId, string officeId, string contractId)
        {
            var query = new Dictionary<string, string>();

            if (string.IsNullOrEmpty(providerId))
            {
                throw new ArgumentNullException(nameof(providerId));
            }

            if (string.IsNullOrEmpty(officeId))
            {
                throw new ArgumentNullException(nameof(officeId));
            }

            if (!string.IsNullOrEmpty(contractId))
            {
                query.Add("contractId", contractId);
            }

            var restClient = await GetClientForPublicAccessAsync().ConfigureAwait(false);
            return await restClient.GetAsync<DentistDetailsDTO>($"providers/{providerId}/{officeId}", query).ConfigureAwait(false);
        }

        /// <summary>
        /// Probes with a HEAD request whether a benefit document exists. It answers true when the
        /// request completes and false on any exception, including a failure to get a public token.
        /// The id checks sit outside the try, so empty ids still throw instead of returning false.
        /// </summary>
        public async Task<bool> CheckAvailableBenefitsAsync(string basePlanId, string memberCoverageId)
        {
            if (string.IsNullOrEmpty(basePlanId))
            {
                throw new ArgumentNullException(nameof(basePlanId));
            }

            if (string.IsNullOrEmpty(memberCoverageId))
            {
                throw new ArgumentNullException(nameof(memberCoverageId));
            }

            var query = new Dictionary<string, string>
            {
                { "memberCoverageId", memberCoverageId },
            };

            try
            {
                var restClient = await GetClientForPublicAccessAsync().ConfigureAwait(false);
                await restClient.HeadAsync($"benefits/{basePlanId}/document", query).ConfigureAwait(false);
                return true;
            }
            catch (HttpRequestException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the same route and query as the HEAD probe in CheckAvailableBenefitsAsync but
        /// returns the document body as a ContentResponse.
        /// </summary>
        public async Task<ContentResponse> GetBenefitDocumentAsync(string basePlanId, string memberCoverageId)
        {
            if (string.IsNullOrEmpty(basePlanId))
            {
                throw new ArgumentNullException(nameof(basePlanId));
            }

            if (string.IsNullOrEmpty(memberCoverageId))
            {
                throw new ArgumentNullException(nameof(memberCoverageId));
            }

            var query = new Dictionary<string, string>
            {
                { "memberCoverageId", memberCoverageId },
            };

            var restClient = await GetClientForPublicAccessAsync().ConfigureAwait(false);
            return await restClient.GetContentAsync($"benefits/{basePlanId}/document", query).ConfigureAwait(false);
        }

        /// <summary>
        /// All three ids are required and become route segments; the trailing slash after
        /// utilization is part of the route that is sent.
        /// </summary>
        public async Task<UtilizationResponse> GetDependentsUtilizationAsync(string memberId, string coverageId, string dependentCoverageId)
        {
            if (string.IsNullOrEmpty(memberId))
            {
                throw new ArgumentNullException(nameof(memberId));
            }

            if (string.IsNullOrEmpty(coverageId))
            {
                throw new ArgumentNullException(nameof(coverageId));
            }

            if (string.IsNullOrEmpty(dependentCoverageId))
            {
                throw new ArgumentNullException(nameof(dependentCoverageId));
            }

            return await Api.GetAsync<UtilizationResponse>($"members/{memberId}/coverages/{coverageId}/dependentcoverages/{dependentCoverageId}/utilization/").ConfigureAwait(false);
        }

        /// <summary>
        /// Same shape as the dependent call above, without the dependent coverage segment.
        /// </summary>
        public async Task<UtilizationResponse> GetMemberUtilizationAsync(string memberId, string coverageId)
        {
            if (string.IsNullOrEmpty(memberId))
            {
                throw new ArgumentNullException(nameof(memberId));
            }

            if (string.IsNullOrEmpty(coverageId))
            {
                throw new ArgumentNullException(nameof(coverageId));
            }

            return await Api.GetAsync<UtilizationResponse>($"members/{memberId}/coverages/{coverageId}/utilization/").ConfigureAwait(false);
        }

        /// <summary>
        /// The api-version differs from endpoint to endpoint in this class (1.1, 1.2, 1.3), so
        /// changing this value affects only the profile call.
        /// </summary>
        public async Task<MemberResponse> GetProfileAsync(string memberId)
        {
            if (string.IsNullOrEmpty(memberId))
            {
                throw new ArgumentNullException(nameof(memberId));
            }

            var query = new Dictionary<string, string>
            {
                { "api-version", "1.3" },
            };

            return await Api.GetAsync<MemberResponse>($"members/{memberId}/profile", query).ConfigureAwait(false);
        }

        public async Task<IDCard> GetIDCardAsync(string memberId, string memberCoverageId, DateTime effectiveDateTime, DateTime expirationDateTime)
        {
            var query = new Dictionary<string, string>
            {
                { "api-version", "1.2" },
            };

            if (string.IsNullOrEmpty(memberId))
            {
                throw new ArgumentNullException(nameof(memberId));
            }

            if (string.IsNullOrEmpty(memberCoverageId))
            {
                throw new ArgumentNullException(nameof(memberCoverageId));
            }

            // Only the date part goes into the route, in year-month-day form, so the time of day
            // in both arguments has no effect.
            var effectiveDate = effectiveDateTime.ToString("yyyy-MM-dd");
            var expirationDate = expirationDateTime.ToString("yyyy-MM-dd");

            return await Api.GetAsync<IDCard>($"/idcard/{memberId}/membercoverages/{memberCoverageId}/effectiveDate/{effectiveDate}/expirationDate/{expirationDate}", query).ConfigureAwait(false);
        }

        public async Task<DependentsResponse> GetDependentsAsync(string memberId, string memberCoverageId, DateTime effectiveDateTime, DateTime expirationDateTime)
        {
            if (string.IsNullOrEmpty(memberId))
            {
                throw new ArgumentNullException(nameof(memberId));
            }

            if (string.IsNullOrEmpty(memberCoverageId))
            {
                throw new ArgumentNullException(nameof(memberCoverageId));
            }

            var query = new Dictionary<string, string>
            {
                { "api-version", "1.3" },
            };

            var effectiveDate = effectiveDateTime.ToString("yyyy-MM-dd");
            var expirationDate = expirationDateTime.ToString("yyyy-MM-dd");

            // Dates are formatted the same way as for the ID card, but this route sits under
            // members/coverages and ends in dependents.
            return await Api.GetAsync<DependentsResponse>($"members/{memberId}/coverages/{memberCoverageId}/effectiveDate/{effectiveDate}/expirationDate/{expirationDate}/dependents", query).ConfigureAwait(false);
        }

        /// <summary>
        /// Lists dental networks through the public-access client and copies Results into a list.
        /// </summary>
        public async Task<IEnumerable<DentalPlan>> GetDentalPlansAsync()
        {
            var restClient = await GetClientForPublicAccessAsync().ConfigureAwait(false);
            NetworksResponse result = await restClient.GetAsync<NetworksResponse>("networks/").ConfigureAwait(false);
            return result.Results.ToList();
        }

        public async Task<UserAccesses> GetUserAccessListAsync(string memberCoverageId)
        {
            if (string.IsNullOrEmpty(memberCoverageId))
            {
                throw new ArgumentNullException(nameof(memberCoverageId));
            }

            var query = new Dictionary<string, string>
            {
                { "api-version", "1.3" },
            };

            // The access list arrives as plain strings and is turned into a UserAccesses object by
            // FromDto.
            return UserAccesses.FromDto(
                await Api.GetAsync<IEnumerable<string>>($"/external/accesslist/{memberCoverageId}", query).ConfigureAwait(false)
            );
        }

        /// <summary>
        /// The response body is deserialized as a single string for the given coverage.
        /// </summary>
        public async Task<string> GetHpsUriAsync(string memberCoverageId)
        {
            if (string.IsNullOrEmpty(memberCoverageId))
            {
                throw new ArgumentNullException(nameof(memberCoverageId));
            }

            var query = new Dictionary<string, string>
            {
                { "api-version", "1.3" },
            };

            return await Api.GetAsync<string>($"/external/hps/{memberCoverageId}", query).ConfigureAwait(false);
        }

        /// <summary>
        /// Checks two fields of the request body. nameof on a member access yields only the member
        /// name, so the exception names MemberId or MemberCoverageId. A null request throws
        /// NullReferenceException at the first check.
        /// </summary>
        public async Task RequestPrintedIDCardAsync(RequestPrintedIDCard requestIDCard)
        {
            if (string.IsNullOrEmpty(requestIDCard.MemberId))
            {
                throw new ArgumentNullException(nameof(requestIDCard.MemberId));
            }

            if (string.IsNullOrEmpty(requestIDCard.MemberCoverageId))
            {
                throw new ArgumentNullException(nameof(requestIDCard.MemberCoverageId));
            }

            var query = new Dictionary<string, string>
            {
                { "api-version", "1.1" },
            };

            // The response is read as object and discarded, so this completes once the POST
            // returns.
            await Api.PostAsync<object>("idcard/requestIdCard/", requestIDCard, query).ConfigureAwait(false);
        }

        /// <summary>
        /// Asks only for active coverages through the showActiveCoverageOnly flag. memberId is not
        /// checked here and goes straight into the route; ApiManagerService caches this call per
        /// member.
        /// </summary>
        public async Task<IEnumerable<Coverage>> GetActiveCoveragesAsync(string memberId)
        {
            var query = new Dictionary<string, string>
            {
                { "showActiveCoverageOnly", "true" },
            };

            CoveragesResponse result = await Api.GetAsync<CoveragesResponse>($"members/{memberId}/coverages/", query).ConfigureAwait(false);
            return result.Results.ToList();
        }

        /// <summary>
        /// Reads the configuration endpoint with the member client and returns only its
        /// MobileConfig part.
        /// </summary>
        public async Task<MobileConfigDto> GetLatestVersionAsync()
        {
            MobileConfigResponse response = await Api.GetAsync<MobileConfigResponse>("configuration").ConfigureAwait(false);
            return response.MobileConfig;
        }

        /// <summary>
        /// Sends the transfer as a PUT and returns the body deserialized as
        /// OfficeTransferErrorResponse.
        /// </summary>
        public async Task<OfficeTransferErrorResponse> RequestOfficeTransferAsync(OfficeTransferRequest officeTransferRequest)
        {
            if (string.IsNullOrEmpty(officeTransferRequest.MemberId))
            {
                throw new ArgumentNullException(nameof(officeTransferRequest.MemberId));
            }

            if (string.IsNullOrEmpty(officeTransferRequest.MemberCoverageId))
            {
                throw new ArgumentNullException(nameof(officeTransferRequest.MemberCoverageId));
            }

            var query = new Dictionary<string, string>
            {
                { "api-version", "1.3" },
            };

            return await Api.PutAsync<OfficeTransferErrorResponse>("officeTransfer/requestOfficeTransfer", officeTransferRequest, query).ConfigureAwait(false);
        }


        /// <summary>
        /// Picks the token for endpoints usable without sign-in: the member's token when
        /// authenticated, otherwise one requested from the public authenticator on each call. Both
        /// branches ask for the same MemberApi client name, so only the token differs.
        /// </summary>
        private async Task<IRestClient> GetClientForPublicAccessAsync()
        {
            if (_authenticationService.IsAuthenticated)
            {
                return _restClientFactory.GetClient("MemberApi", _authenticationService.AccessToken);
            }

            var publicAccessToken = await _publicAuthenticator.GetPublicTokenAsync().ConfigureAwait(false);
            return _restClientFactory.GetClient("MemberApi", publicAccessToken);
        }
    }
}
