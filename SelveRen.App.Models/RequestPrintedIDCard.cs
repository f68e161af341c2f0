/*
 * Carries the member id and the member coverage id that go with a printed ID card request.
 */
namespace SelveRen.App.Models
{
    public class RequestPrintedIDCard
    {
        public string MemberId { get; set; }
        public string MemberCoverageId { get; set; }
    }
}
