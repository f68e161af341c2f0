/*
 * Contract for app-facing data calls. Unlike the matching calls on IApiService, these methods take
 * no member or coverage identifiers, and several of them return plain collections. Geocoding and
 * autocomplete mirror IGoogleApiService. Most members are asynchronous, but the specialist-type,
 * distance and language lists are returned synchronously as picker items.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SelveRen.App.Models;
using SelveRen.App.Models.Service;
using SelveRen.App.Models.Service.GoogleMaps;

namespace SelveRen.App.Abstractions.Services
{
    public interface IApiManagerService
    {
        Task<MemberResponse> GetProfileAsync();
        Task<IEnumerable<Dependent>> GetDependentsAsync();
        Task<string> GetBenefitsUrlAsync();
        Task<MyProfileResponse> GetMyProfileWithDependentsAsync();
        Task<IEnumerable<UtilizationCounter>> GetMemberUtilizationAsync();
        Task<IEnumerable<DentalPlan>> GetDentalPlansAsync();
        Task<DentalPlan> GetCurrentPlanAsync();
        Task<Location> GetLocationAsync(string address);
        Task<IEnumerable<DependentUtilizationData>> GetDependentsUtilizationAsync();
        /// <summary>
        /// Takes the same three identifiers as IApiService.GetProviderAsync.
        /// </summary>
        Task<DentistDetailsDTO> GetProviderAsync(string providerId, string officeId, string contractId);
        Task<Placemark> GeocodeFromAddressAsync(string address);
        Task<Placemark> GeocodeFromPlaceIdAsync(string placeId);
        /// <summary>
        /// Unlike IGoogleApiService.AutoCompleteAsync, this name has no Async suffix, but it still
        /// returns a Task.
        /// </summary>
        Task<IEnumerable<Prediction>> AutoComplete(string searchText);
        IEnumerable<PickerPopupItem> GetSpecialistTypes();
        IEnumerable<PickerPopupItem> GetDistance();
        IEnumerable<LanguageItem> GetLanguages();
        Task<IDCard> GetIDCardAsync();
        Task<MobileConfigDto> GetLatestVersionAsync();
        Task<ContentResponse> GetBenefitDocumentAsync();
        Task<string> GetGroupIdAsync();
        /// <summary>
        /// Returns a plain Task, so finishing without an exception is the only result a caller
        /// gets.
        /// </summary>
        Task RequestPrintedIDCardAsync(RequestPrintedIDCard requestIDCard);
        Task<UserAccesses> GetUserAccessListAsync();
        Task<string> GetHpsUriAsync();
        Task<OfficeTransferErrorResponse> RequestOfficeTransferAsync(OfficeTransferRequest officeTransferRequest);
    }
}
