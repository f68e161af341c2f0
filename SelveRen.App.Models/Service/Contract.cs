/*
 * Wraps a single ContractInfo as the only member of a contract.
 */
namespace SelveRen.App.Models.Service
{
    public class Contract
    {
        public ContractInfo ContractInfo { get; set; }
    }
}
