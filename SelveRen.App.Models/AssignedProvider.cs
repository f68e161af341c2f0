/*
 * Holds one provider assigned to a member as a bindable row. The IsSelected, IsEnabled and
 * IsTransferSuccessful flags raise change notifications through SetProperty, while the provider
 * and office fields are plain strings. The static factory copies fields from a PcpInfo, builds
 * Date from the effective and expiration dates in the given format joined by " - ", and sets
 * IsEnabled from the member PCP options.
 */
using SelveRen.App.Models.Service;

namespace SelveRen.App.Models
{
    public class AssignedProvider : BindableBase
    {
        private bool _isSelected = false;
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// Defaults to true for rows built without the factory; FromPCPInfo instead sets it only
        /// when PcpRequiredField is non-null and ShowOfficeTransferOptionPcpLevel is true.
        /// </summary>
        private bool _isEnabled = true;
        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        /// <summary>
        /// Starts true, so a row reads as successful until something sets it false.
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
        /// Computed on each read and raises no change notification; null parts become empty text,
        /// so with all three null it reads as a comma followed by two spaces.
        /// </summary>
        public string OfficeAddress => OfficeAddress1 + ", " + OfficeCity + " " + OfficeState;
        public string OfficeCity { get; set; }

        public string OfficeState { get; set; }

        /// <summary>
        /// When either date is null its side is empty, so a missing expiration leaves text ending
        /// in " - ".
        /// </summary>
        public string Date { get; set; }
        /// <summary>
        /// FromPCPInfo does not fill this; callers set it separately.
        /// </summary>
        public string GroupEffectiveRule { get; set; }
        public MemberPcpOptions MemberPcpOptions { get; set; }

        /// <summary>
        /// pcpInfo.MemberPcpOptions is read without a null check when IsEnabled is computed.
        /// </summary>
        public static AssignedProvider FromPCPInfo(PcpInfo pcpInfo, string title, string dateFormat) => 
            new AssignedProvider
        {
            Title = title,
            Date = pcpInfo.PcpEffectiveDate?.ToString(dateFormat) + " - " + pcpInfo.PcpExpirationDate?.ToString(dateFormat),
            ProviderName = pcpInfo.ProviderName,
            OfficeName = pcpInfo.OfficeName,
            ProviderNumber = pcpInfo.ProviderNumber,
            Phone = pcpInfo.ContactPhone,
            OfficeAddress1 = pcpInfo.OfficeAddress1,
            OfficeCity = pcpInfo.OfficeCity,
            OfficeState = pcpInfo.OfficeState,
            OfficeId = pcpInfo.OfficeId,
            ProviderId = pcpInfo.ProviderId,
            ContractId = pcpInfo.ContractId,
            MemberPcpOptions =  pcpInfo.MemberPcpOptions,
            MemberProviderId = pcpInfo.MemberProviderId,
            IsEnabled = pcpInfo.MemberPcpOptions.PcpRequiredField != null && pcpInfo.MemberPcpOptions.ShowOfficeTransferOptionPcpLevel,
        };
    }
}
