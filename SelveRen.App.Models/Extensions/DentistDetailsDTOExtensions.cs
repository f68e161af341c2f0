/*
 * Null-tolerant read helpers over the member API's dentist details. The single-value getters
 * return null when ProviderInfo is missing, and the training list falls back to an empty sequence.
 * The accessibility checks answer with a nullable bool built from the additional-services list.
 */
using System.Collections.Generic;
using System.Linq;
using SelveRen.App.Models.Service;

namespace SelveRen.App.Models.Extensions
{
    public static class DentistDetailsDTOExtensions
    {
        /// <summary>
        /// The provider's office with the given id, or null when they have none.
        /// </summary>
        public static ProviderOffice GetOffice(this DentistDetailsDTO dto, string officeId) =>
            dto.ProviderOffices?.FirstOrDefault(o => o.OfficeInfo?.OfficeId == officeId);

        public static string GetAgesSeen(this DentistDetailsDTO dto) => dto.ProviderInfo?.AgesSeen;

        public static string GetAWebAddressUrl(this DentistDetailsDTO dto) => dto.ProviderInfo?.WebAddressUrl;

        public static string GetSpecialNeeds(this DentistDetailsDTO dto) => dto.ProviderInfo?.SpecialNeeds;

        public static string GetAvailablePublicTransportation(this DentistDetailsDTO dto) => dto.ProviderInfo?.PublicTransportation;

        public static string GetInstitutionalAffiliations(this DentistDetailsDTO dto) => dto.ProviderInfo?.InstitutionalAffiliations;

        public static IEnumerable<string> GetSpecialTrainings(this DentistDetailsDTO dto) =>
            dto.ProviderInfo?.SpecialTrainings ?? Enumerable.Empty<string>();

        /// <summary>
        /// Example: with a service list holding only "Accessible Parking", this returns true and
        /// HasAccessibleEquipment returns false; with no list, both return null. Names must match
        /// exactly, including case and spacing.
        /// </summary>
        public static bool? HasAccessibleParking(this DentistDetailsDTO dto) => HasService(dto, "Accessible Parking");

        public static bool? HasAccessibleExteriorBuilding(this DentistDetailsDTO dto) => HasService(dto, "Accessible Exterior Building");

        public static bool? HasAccessibleInteriorBuilding(this DentistDetailsDTO dto) => HasService(dto, "Accessible Interior Building");

        public static bool? HasAccessibleRestRoom(this DentistDetailsDTO dto) => HasService(dto, "Accessible Rest Room");

        public static bool? HasAccessibleExamRoom(this DentistDetailsDTO dto) => HasService(dto, "Accessible Exam Room");

        public static bool? HasAccessibleEquipment(this DentistDetailsDTO dto) => HasService(dto, "Accessible Equipment");

        /// <summary>
        /// Null (unknown) when the provider sent no service list; otherwise whether it names the service.
        /// </summary>
        private static bool? HasService(DentistDetailsDTO dto, string serviceName) =>
            dto.AdditionalServices?.Any(s => s.ServiceName == serviceName);
    }
}
