/*
 * Holds a list of coverages in Results together with two counts, Count and TotalCount, stored as
 * received.
 */
using System.Collections.Generic;

namespace SelveRen.App.Models.Service
{
    public class CoveragesResponse
    {
        public int Count { get; set; }
        public int TotalCount { get; set; }
        public IEnumerable<Coverage> Results { get; set; }
    }
}
