/*
 * Holds coverage-level PCP settings: the effective rule, the required field, whether the office
 * transfer option shows, and its warning text.
 */
namespace SelveRen.App.Models.Service
{
    public class CoveragePcpOptions
    {
        public string PcpEffectiveRule { get; set; }
        public string PcpRequiredField { get; set; }
        public bool ShowOfficeTransferOptionCoverageLevel { get; set; }
        public string OfficeTransferWarningCoverageLevel { get; set; }
    }
}
