using System.Collections.Generic;
using System.Linq;

namespace SelveRen.App.Models.Service
{
    /// <summary>
    /// The features the member's coverage gives access to, by name.
    /// </summary>
    public class UserAccesses
    {
        public IEnumerable<string> Accesses { get; set; }

        public static UserAccesses FromDto(IEnumerable<string> accesses) => new UserAccesses
        {
            Accesses = accesses?.ToList() ?? new List<string>()
        };
    }
}
