using SelveRen.App.Models.Service;

namespace SelveRen.App.Models
{
    /// <summary>
    /// A primary-care dentist assignment shown in the office transfer list. Selection, enabled and
    /// transfer state can change after creation.
    /// </summary>
    public class AssignedProvider : BindableBase
    {
        private bool _isSelected = false;
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        private bool _isEnabled = true;
        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        /// <summary>
        /// Starts true, so an assignment counts as successful until something sets it false.
        /// </summary>
        private bool _isTransferSuccessful = true;
        public bool IsTransferSuccessful
        {
            get => _isTransferSuccessful;
            set => SetProperty(ref _isTransferSuccessful, value);
        }

        public string ProviderNumber { get; set; }

        public string Title { get; set; }

        public string ProviderName { get; set; }

        public string MemberProviderId { get; set; }

        public string ProviderId { get; set; }

        public string OfficeId { get; set; }

        public string ContractId { get; set; }

        public string Phone { get; set; }

        public string OfficeName { get; set; }

        public string OfficeAddress1 { get; set; }

        /// <summary>
        /// Null parts join as empty text but the separators stay, so missing city and state still
        /// leave ", " and a trailing space.
        /// </summary>
        public string OfficeAddress => OfficeAddress1 + ", " + OfficeCity + " " + OfficeState;
        public string OfficeCity { get; set; }

        public string OfficeState { get; set; }

        public string Date { get; set; }
        public string GroupEffectiveRule { get; set; }
        public MemberPcpOptions MemberPcpOptions { get; set; }

        /// <summary>
        /// memberData.MemberPcpOptions is read without a null check when IsEnabled is computed.
        /// </summary>
        public static AssignedProvider FromPCPInfo(PcpInfo memberData, string title, string dateFormat) => 
            new AssignedProvider
        {
            Title = title,
            Date = memberData.PcpEffectiveDate?.ToString(dateFormat) + " - " + memberData.PcpExpirationDate?.ToString(dateFormat),
            ProviderName = memberData.ProviderName,
            OfficeName = memberData.OfficeName,
            ProviderNumber = memberData.ProviderNumber,
            Phone = memberData.ContactPhone,
            OfficeAddress1 = memberData.OfficeAddress1,
            OfficeCity = memberData.OfficeCity,
            OfficeState = memberData.OfficeState,
            OfficeId = memberData.OfficeId,
            ProviderId = memberData.ProviderId,
            ContractId = memberData.ContractId,
            MemberPcpOptions =  memberData.MemberPcpOptions,
            MemberProviderId = memberData.MemberProviderId,
            IsEnabled = memberData.MemberPcpOptions.PcpRequiredField != null && memberData.MemberPcpOptions.ShowOfficeTransferOptionPcpLevel,
        };
    }
}
