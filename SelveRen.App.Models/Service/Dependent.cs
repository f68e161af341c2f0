using System.Collections.Generic;
using Newtonsoft.Json;

namespace SelveRen.App.Models.Service
{
    /// <summary>
    /// A dependent on the member's coverage.
    /// </summary>
    public class Dependent
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }

        [JsonIgnore]
        public string FullName => FirstName + " " + LastName;

        public string Relationship { get; set; }
        public string DateOfBirth { get; set; }
        public string MemberNumber { get; set; }
        public string DependentCoverageId { get; set; }
    }

    /// <summary>
    /// The dependents of one coverage.
    /// </summary>
    public class DependentsResponse
    {
        public IEnumerable<Dependent> Results { get; set; }
    }

    /// <summary>
    /// The member's profile with the dependents of the selected coverage.
    /// </summary>
    public class MyProfileResponse
    {
        public MemberResponse Member { get; set; }
        public IEnumerable<Dependent> Dependents { get; set; }
    }
}
