using System.Collections.Generic;

namespace SelveRen.App.Models.Service
{
    /// <summary>
    /// The dental plans (networks) a guest can search in.
    /// </summary>
    public class NetworksResponse
    {
        public IEnumerable<DentalPlan> Results { get; set; }
    }
}
