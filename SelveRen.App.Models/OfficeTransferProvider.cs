/*
 * Holds the provider and office a member transfers to. It is built either from a search-result
 * dentist or from a dentist's details, by two factories that copy the same fields and format the
 * address the same way.
 */
namespace SelveRen.App.Models
{
    /// <summary>
    /// The dentist's office a member asks to transfer to.
    /// </summary>
    public class OfficeTransferProvider
    {
        public string ProviderId { get; set; }
        public string OfficeId { get; set; }
        public string FullName { get; set; }
        public string OfficeName { get; set; }
        public string OfficeAddress { get; set; }

        /// <summary>
        /// OfficeAddress joins address, city and state as "12 Main St, Austin TX"; a null part
        /// becomes empty text, so a missing street gives ", Austin TX".
        /// </summary>
        public static OfficeTransferProvider FromDentist(Dentist dentist) => new OfficeTransferProvider
        {
            ProviderId = dentist.ProviderId,
            OfficeId = dentist.OfficeId,
            FullName = dentist.FullName,
            OfficeName = dentist.OfficeName,
            OfficeAddress = dentist.OfficeAddress1 + ", " + dentist.OfficeCity + " " + dentist.OfficeState
        };

        /// <summary>
        /// Built the same way as FromDentist, so both sources give the same address text.
        /// </summary>
        public static OfficeTransferProvider FromDentistDetails(DentistDetails dentistDetails) => new OfficeTransferProvider
        {
            ProviderId = dentistDetails.ProviderId,
            OfficeId = dentistDetails.OfficeId,
            FullName = dentistDetails.FullName,
            OfficeName = dentistDetails.OfficeName,
            OfficeAddress = dentistDetails.OfficeAddress1 + ", " + dentistDetails.OfficeCity + " " + dentistDetails.OfficeState
        };
    }
}
