using System.Collections.Generic;

namespace SelveRen.App.Models.Service
{
    /// <summary>
    /// One benefit counter: what is used and what is left in a period.
    /// </summary>
    public class UtilizationCounter
    {
        public string LiabilityTypeDescription { get; set; }
        public string Period { get; set; }
        public string DateUnitsAvailable { get; set; }
        public string UnitsUsed { get; set; }
        public string UnitValue { get; set; }
        public string UnitsAvailable { get; set; }
    }

    /// <summary>
    /// The counters of one coverage.
    /// </summary>
    public class UtilizationResponse
    {
        public IEnumerable<UtilizationCounter> Results { get; set; }
    }

    /// <summary>
    /// A dependent with their counters.
    /// </summary>
    public class DependentUtilizationData
    {
        public Dependent Dependent { get; set; }
        public IEnumerable<UtilizationCounter> UtilizationCounters { get; set; }
    }
}
