/*
 * Wraps the member API and the geocoding service for whoever is signed in and whichever coverage
 * is selected. Most calls first read MemberId and SelectedCoverage, which throw when either is
 * missing, so no request goes out without them. Profile, dependents and the plan list go through
 * the cache under keys built from the member and coverage ids. The base plan id comes from the
 * coverage list entry that matches the selected coverage, and the benefits URL and benefits
 * document both depend on it.
 */
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Abstractions.Util;
using SelveRen.App.Models;
using SelveRen.App.Models.Exceptions;
using SelveRen.App.Models.Service;
using SelveRen.App.Models.Service.GoogleMaps;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SelveRen.App.Core.Services
{
    /// <summary>
    /// Calls the member API for the signed-in member and the selected coverage, caching what the
    /// screens read again and again.
    /// </summary>
    public partial class ApiManagerService : IApiManagerService
    {
        private readonly IApiService _apiService;
        private readonly IGoogleApiService _googleApiService;
        private readonly ICache _cache;
        private readonly IUserContext _userContext;
        private readonly IConfiguration _configuration;

        public ApiManagerService(IApiService apiService, IGoogleApiService googleApiService, ICache cache, IUserContext userContext, IConfiguration configuration)
        {
            _apiService = apiService;
            _googleApiService = googleApiService;
            _cache = cache;
            _userContext = userContext;
            _configuration = configuration;
        }

        /// <summary>
        /// Read again on every access, including inside cache fetch lambdas, so it always reflects
        /// the user context at that moment; null and empty both throw.
        /// </summary>
        private string MemberId => string.IsNullOrEmpty(_userContext.MemberId) ? throw new NoMemberException() : _userContext.MemberId;

        /// <summary>
        /// Accessing this throws NoCoverageException before any request is made when no coverage is
        /// selected.
        /// </summary>
        private MemberCoverage SelectedCoverage => _userContext.SelectedMemberCoverage ?? throw new NoCoverageException();

        /// <summary>
        /// The key holds only the member id, so switching coverage for the same member reuses the
        /// cached profile.
        /// </summary>
        public Task<MemberResponse> GetProfileAsync() =>
            _cache.GetOrFetch($"GetProfile:{MemberId}", () => _apiService.GetProfileAsync(MemberId));

        public async Task<IEnumerable<Dependent>> GetDependentsAsync()
        {
            // Read once so the cache key and the fetch use the same coverage, even if the
            // selection changes while awaiting.
            var coverage = SelectedCoverage;
            // The key holds the coverage id but not its dates, so two coverages with the same id
            // share one entry.
            var response = await _cache.GetOrFetch(
                $"GetDependents:{MemberId}:{coverage.MemberCoverageId}",
                () => _apiService.GetDependentsAsync(MemberId, coverage.MemberCoverageId, coverage.EffectiveDate, coverage.ExpirationDate)).ConfigureAwait(false);
            // Null when the API returned no response.
            return response?.Results;
        }

        /// <summary>
        /// Null when the coverage's base plan has no benefits document.
        /// </summary>
        public async Task<string> GetBenefitsUrlAsync()
        {
            // Read before any await, so a missing coverage throws before the base plan lookup.
            var memberCoverageId = SelectedCoverage.MemberCoverageId;
            var basePlanId = await GetBasePlanIdAsync().ConfigureAwait(false);
            // The availability check is skipped entirely when there is no base plan id, because
            // the || short-circuits.
            if (string.IsNullOrEmpty(basePlanId) || !await _apiService.CheckAvailableBenefitsAsync(basePlanId, memberCoverageId).ConfigureAwait(false))
            {
                return null;
            }

            // Both ids are escaped. For example, basePlanId "A 1" becomes "A%201" in the path.
            return $"https://{_configuration.GetString("memberapi_authority")}/benefits/{Uri.EscapeDataString(basePlanId)}/document?memberCoverageId={Uri.EscapeDataString(memberCoverageId)}";
        }

        /// <summary>
        /// Runs in sequence: the profile is fetched first, then the dependents, and either failure
        /// fails the whole result.
        /// </summary>
        public async Task<MyProfileResponse> GetMyProfileWithDependentsAsync() => new MyProfileResponse
        {
            Member = await GetProfileAsync().ConfigureAwait(false),
            Dependents = await GetDependentsAsync().ConfigureAwait(false)
        };

        public async Task<IEnumerable<UtilizationCounter>> GetMemberUtilizationAsync()
        {
            // Not cached, so every call hits the API again.
            var response = await _apiService.GetMemberUtilizationAsync(MemberId, SelectedCoverage.MemberCoverageId).ConfigureAwait(false);
            return response?.Results;
        }

        /// <summary>
        /// The key has no member or coverage part, so all users share this list.
        /// </summary>
        public Task<IEnumerable<DentalPlan>> GetDentalPlansAsync() =>
            _cache.GetOrFetch("GetDentalPlans", () => _apiService.GetDentalPlansAsync());

        public async Task<DentalPlan> GetCurrentPlanAsync()
        {
            var coverage = await GetSelectedCoverageAsync().ConfigureAwait(false);
            // Null when no coverage entry matches the selection. Id and Name are null when the
            // network fields are null.
            return coverage == null ? null : new DentalPlan { Id = coverage.NetworkId?.ToString(), Name = coverage.NetworkName?.ToString() };
        }

        public async Task<Location> GetLocationAsync(string address) =>
            (await _googleApiService.GeocodeFromAddressAsync(address).ConfigureAwait(false))?.Location;

        public async Task<IEnumerable<DependentUtilizationData>> GetDependentsUtilizationAsync()
        {
            var memberCoverageId = SelectedCoverage.MemberCoverageId;
            var result = new List<DependentUtilizationData>();
            // Dependents are queried one after another, and results keep the dependents' order.
            foreach (var dependent in await GetDependentsAsync().ConfigureAwait(false))
            {
                var response = await _apiService.GetDependentsUtilizationAsync(MemberId, memberCoverageId, dependent.DependentCoverageId).ConfigureAwait(false);
                result.Add(new DependentUtilizationData
                {
                    Dependent = dependent,
                    UtilizationCounters = response?.Results
                });
            }

            return result;
        }

        public Task<DentistDetailsDTO> GetProviderAsync(string providerId, string officeId, string contractId) =>
            _apiService.GetProviderAsync(providerId, officeId, contractId);

        public Task<Placemark> GeocodeFromAddressAsync(string address) => _googleApiService.GeocodeFromAddressAsync(address);

        public Task<Placemark> GeocodeFromPlaceIdAsync(string placeId) => _googleApiService.GeocodeFromPlaceIdAsync(placeId);

        public Task<IEnumerable<Prediction>> AutoComplete(string searchText) => _googleApiService.AutoCompleteAsync(searchText);

        /// <summary>
        /// The first entry is the default; "50" is the general dentist.
        /// </summary>
        public IEnumerable<PickerPopupItem> GetSpecialistTypes() => new List<PickerPopupItem>
        {
            new PickerPopupItem { Value = "50", DisplayValue = "General Dentist" },
            new PickerPopupItem { Value = "51", DisplayValue = "Endodontist" },
            new PickerPopupItem { Value = "52", DisplayValue = "Oral Surgeon" },
            new PickerPopupItem { Value = "53", DisplayValue = "Orthodontist" },
            new PickerPopupItem { Value = "54", DisplayValue = "Pediatric Dentist" },
            new PickerPopupItem { Value = "55", DisplayValue = "Periodontist" },
            new PickerPopupItem { Value = "56", DisplayValue = "Prosthodontist" },
        };

        /// <summary>
        /// The first entry is the default; each DisplayValue starts with its whole number of miles.
        /// </summary>
        public IEnumerable<PickerPopupItem> GetDistance() => new List<PickerPopupItem>
        {
            new PickerPopupItem { Value = "10", DisplayValue = "10 miles" },
            new PickerPopupItem { Value = "25", DisplayValue = "25 miles" },
            new PickerPopupItem { Value = "50", DisplayValue = "50 miles" },
        };

        public Task<IDCard> GetIDCardAsync()
        {
            // Read once so the id and both dates come from the same selected coverage.
            var coverage = SelectedCoverage;
            return _apiService.GetIDCardAsync(MemberId, coverage.MemberCoverageId, coverage.EffectiveDate, coverage.ExpirationDate);
        }

        public Task<MobileConfigDto> GetLatestVersionAsync() => _apiService.GetLatestVersionAsync();

        public async Task<ContentResponse> GetBenefitDocumentAsync()
        {
            var memberCoverageId = SelectedCoverage.MemberCoverageId;
            var basePlanId = await GetBasePlanIdAsync().ConfigureAwait(false);
            // Null without a request when the coverage entry has no base plan id or none matches.
            return string.IsNullOrEmpty(basePlanId) ? null : await _apiService.GetBenefitDocumentAsync(basePlanId, memberCoverageId).ConfigureAwait(false);
        }

        public Task RequestPrintedIDCardAsync(RequestPrintedIDCard requestIDCard) => _apiService.RequestPrintedIDCardAsync(requestIDCard);

        public Task<UserAccesses> GetUserAccessListAsync() => _apiService.GetUserAccessListAsync(SelectedCoverage.MemberCoverageId);

        public Task<string> GetHpsUriAsync() => _apiService.GetHpsUriAsync(SelectedCoverage.MemberCoverageId);

        /// <summary>
        /// A refusal, answered as an error message, is thrown as OfficeTransferErrorException.
        /// </summary>
        public async Task<OfficeTransferErrorResponse> RequestOfficeTransferAsync(OfficeTransferRequest officeTransferRequest)
        {
            var response = await _apiService.RequestOfficeTransferAsync(officeTransferRequest).ConfigureAwait(false);
            // A null response has no error message, so it is returned as null instead of being
            // thrown.
            if (!string.IsNullOrEmpty(response?.ErrorMessage))
            {
                throw new OfficeTransferErrorException(response);
            }

            return response;
        }

        /// <summary>
        /// Null when no coverage entry matches the selection or the entry has no base plan id.
        /// </summary>
        private async Task<string> GetBasePlanIdAsync() => (await GetSelectedCoverageAsync().ConfigureAwait(false))?.BasePlanId;

        /// <summary>
        /// The member's coverage entry of the selected member coverage, or null.
        /// </summary>
        private async Task<Coverage> GetSelectedCoverageAsync()
        {
            var memberCoverageId = SelectedCoverage.MemberCoverageId;
            var coverages = await GetCoveragesAsync(MemberId).ConfigureAwait(false);
            // Null when the coverage list is null. If several entries share the id, the first one
            // wins.
            return coverages?.FirstOrDefault(x => x.MemberCoverageId == memberCoverageId);
        }
    }
}
