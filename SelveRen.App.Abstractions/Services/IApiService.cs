/*
 * Contract for backend data calls that take explicit identifiers: a member id, coverage ids, a
 * base plan id, or effective and expiration dates for ID cards and dependents. GetDentalPlansAsync
 * and GetLatestVersionAsync need no identifiers. Several methods share names with
 * IApiManagerService but return response wrappers such as UtilizationResponse and
 * DependentsResponse instead of collections.
 */
using System;
using SelveRen.App.Models;
using SelveRen.App.Models.Service;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SelveRen.App.Abstractions.Services
{
    public interface IApiService
    {
        Task<IEnumerable<ProviderSearchResult>> SearchProvidersAsync(ProviderSearchParams providerSearchParams);
        Task<DentistDetailsDTO> GetProviderAsync(string providerId, string officeId, string contractId);
        Task<IEnumerable<DentalPlan>> GetDentalPlansAsync();
        /// <summary>
        /// Needs both the member's coverage id and the dependent's own coverage id.
        /// </summary>
        Task<UtilizationResponse> GetDependentsUtilizationAsync(string memberId, string coverageId, string dependentCoverageId);
        Task<UtilizationResponse> GetMemberUtilizationAsync(string memberId, string coverageId);
        Task<MemberResponse> GetProfileAsync(string memberId);
        Task<IDCard> GetIDCardAsync(string memberId, string memberCoverageId, DateTime effectiveDate, DateTime expirationDate);
        Task<DependentsResponse> GetDependentsAsync(string memberId, string coverageId, DateTime effectiveDate, DateTime expirationDate);
        Task<IEnumerable<Coverage>> GetActiveCoveragesAsync(string memberId);
        /// <summary>
        /// Returns only a bool. It takes the same two ids as GetBenefitDocumentAsync, so
        /// availability can be checked before fetching the document.
        /// </summary>
        Task<bool> CheckAvailableBenefitsAsync(string basePlanId, string memberCoverageId);
        Task<ContentResponse> GetBenefitDocumentAsync(string basePlanId, string memberCoverageId);
        Task<MobileConfigDto> GetLatestVersionAsync();
        Task RequestPrintedIDCardAsync(RequestPrintedIDCard requestIDCard);
        Task<UserAccesses> GetUserAccessListAsync(string memberCoverageId);
        Task<string> GetHpsUriAsync(string memberCoverageId);
        Task<OfficeTransferErrorResponse> RequestOfficeTransferAsync(OfficeTransferRequest officeTransferRequest);
    }
}
