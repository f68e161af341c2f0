/*
 * Describes a provider contract with its provider and contract ids and numbers, name, description,
 * date range, and panel status as a code and a name.
 */
using System;

namespace SelveRen.App.Models.Service
{
    public class ContractInfo
    {
        public int? ProviderContractId { get; set; }
        public string ProviderContractNumber { get; set; }
        public int? ContractId { get; set; }
        public string ContractName { get; set; }
        public string ContractNumber { get; set; }
        public string ContractDescription { get; set; }
        /// <summary>
        /// Unlike the nullable ids, the dates are not nullable, so an unset date holds
        /// default(DateTime).
        /// </summary>
        public DateTime ContractEffectiveDate { get; set; }
        public DateTime ContractExpirationDate { get; set; }
        public string PanelStatus { get; set; }
        public string PanelStatusName { get; set; }
    }
}
