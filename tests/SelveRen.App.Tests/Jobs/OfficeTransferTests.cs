/*
 * Checks the office transfer flow from Assigned Providers: FindDentistForTransfer picks an
 * assignment, searches all dentists near a location and opens the transfer confirmation for a
 * chosen dentist. For the one-coverage member the transfer succeeds and the servers log it. For
 * the two-coverage member it is answered with a review warning that leads to Contact Us.
 */
using Xunit;

namespace SelveRen.App.Tests.Jobs
{
    [Collection("phone")]
    public class OfficeTransferTests : JobTest
    {
        public OfficeTransferTests(ServersFixture servers) : base(servers)
        {
        }

        /// <summary>
        /// From the assignments through the transfer flow's search to a dentist's details.
        /// </summary>
        private static void FindDentistForTransfer(Phone phone, string assignment, string location, string dentist)
        {
            phone.Do("tap Assigned Providers");
            phone.Do("wait Current Provider");
            // The transfer button stays disabled until an assignment is tapped.
            Assert.Contains("[Transfer Offices] (disabled)", phone.Screen);
            phone.Do($"tap {assignment}");
            phone.Do("tap Transfer Offices");
            phone.Do("tap Continue");
            phone.Do($"type Address = {location}");
            phone.Do("tap All dentists");
            phone.Do("tap Search");
            // Results show distances in miles, so this waits for the search to finish.
            phone.Do("wait Miles");
            phone.Do($"tap {dentist}");
            phone.Do("wait Accessibility");
            // The transfer action on the dentist's details opens the FROM and TO confirmation.
            phone.Do("tap officeTransfer");
        }

        [Fact]
        public void MemberTransfersTheirAssignmentToAnotherOffice()
        {
            var phone = SignIn("bob@example.org");
            FindDentistForTransfer(phone, "Tomasz Nowak", "Evanston", "Priya Chandra");
            Assert.Matches(@"FROM\nCurrent Provider\nEvanston Family Dentistry\nTomasz Nowak(.|\n)*TO\nLakeview Smiles\nPriya Chandra", phone.Screen);

            phone.Do("tap Confirm Office Transfer", "Success");
            Assert.Contains("will be effective the 1st of the next month", phone.Screen);
            // The servers log the transfer with member and assignment IDs, the new dentist and
            // office.
            Assert.Contains("office transfer: member M1002, assignment MP3 to Priya Chandra at Lakeview Smiles", Servers.Log);
        }

        [Fact]
        public void ARefusedTransferAsksForReviewAndLeadsToContactUs()
        {
            var phone = SignIn("ann@example.org");
            // This member has two coverages, so the coverage picker comes first.
            phone.Do("wait Member #SR1001-50");
            phone.Do("tap Dental Select PPO");
            phone.Do("wait Ann Lee");
            FindDentistForTransfer(phone, "Priya Chandra", "60601", "James Brown");

            phone.Do("tap Confirm Office Transfer", "Warning");
            Assert.Contains("Your transfer request for Priya Chandra requires further review", phone.Screen);
            Assert.Contains("[icon fal-times]", phone.Screen);

            Assert.Contains("[Contact Us]", phone.Do("answer Contact Us"));
        }
    }
}
