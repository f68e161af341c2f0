/*
 * Drives the app through the phone program to check the signed-in member's own screens. Each test
 * signs in the member who has two coverages and picks a plan through AnnWith. It then taps through
 * one screen and matches the printed text, the "opened:" lines that report what the app launched,
 * files written under the phone's folder, and the servers' log. Phone.Screen holds only what the
 * last command printed, so each assertion reads the step just before it.
 */
using System.IO;
using Xunit;

namespace SelveRen.App.Tests.Jobs
{
    /// <summary>
    /// The signed-in member's own screens: profile, ID card, benefits, utilization.
    /// </summary>
    [Collection("phone")]
    public class MemberScreensTests : JobTest
    {
        public MemberScreensTests(ServersFixture servers) : base(servers)
        {
        }

        /// <summary>
        /// Signs in, picks the given coverage on the picker and returns once the account screen
        /// shows the member's name, so each test starts from that coverage's home screen.
        /// </summary>
        private Phone AnnWith(string plan)
        {
            var phone = SignIn("ann@example.org");
            // With two coverages, sign-in stops on the coverage picker; waiting for a member
            // number on it keeps the tap from running before the list is printed.
            phone.Do("wait Member #SR1001-50");
            phone.Do($"tap {plan}");
            phone.Do("wait Ann Lee");
            return phone;
        }

        [Fact]
        public void ProfileShowsMemberInformationAndDependentsAndCallsFromAnItem()
        {
            var phone = AnnWith("Dental Select PPO");
            phone.Do("tap My Profile");
            phone.Do("wait Member Information");

            // Each field prints as a "- " label line followed by its value lines, so the regex
            // pins label and value order; an absent value prints as N/A.
            Assert.Matches(@"- Address\n- 233 S Wacker Dr\n- Chicago, IL 60606", phone.Screen);
            Assert.Matches(@"- Work Phone\n- N/A", phone.Screen);
            // The phone icon beside an item makes the app open the dialer, which the phone program
            // reports in the tap's output.
            Assert.Contains("opened: dialer tel:3125550199", phone.Do("tap fal-phone"));

            phone.Do("tap Dependents");
            Assert.Matches(@"== Leo Lee ==\n- \[icon fal-users\]\n- Relationship\n- Child", phone.Screen);
            Assert.Contains("== Mia Lee ==", phone.Screen);
        }

        [Fact]
        public void IdCardShowsRequestsAPrintedCardAndSavesTheFullScreenCardToTheGallery()
        {
            var phone = AnnWith("Dental Select PPO");
            phone.Do("tap ID Card");
            phone.Do("wait Subscriber Number");
            Assert.Matches(@"Subscriber Name\nAnn Lee\nSubscriber Number\nSR1001\nGroup\nAcme Corp\nPlan\nDental Select PPO\nEffective Date\n01/01/2025\nDependents\nLeo Lee\nMia Lee", phone.Screen);

            phone.Do("tap Request printed ID Card");
            Assert.Contains("Your printed ID card has been requested.", phone.Screen);
            // The request reaches the servers, which print it with member and coverage IDs;
            // Servers.Log collects that output.
            Assert.Contains("printed ID card requested: member M1001, coverage C1", Servers.Log);
            phone.Do("answer OK");

            // The two-argument Do waits for the saved message if the tap's output lacks it, and
            // returns both outputs joined, so the tap's "opened:" line is still found.
            Assert.Contains("opened: file written storage/Pictures/MyIDCard.png", phone.Do("tap Save my ID Card", "saved to your photos"));
            // Phone.Folder is the phone program's storage root, so the written image can be read
            // straight from disk.
            var image = File.ReadAllBytes(Path.Combine(phone.Folder, "storage", "Pictures", "MyIDCard.png"));
            // Compares only the first four bytes, enough to check the file begins with the
            // expected header.
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, image[..4]);

            phone.Do("answer OK");
            phone.Do("tap fal-times");
            Assert.DoesNotContain("--- popup ---", phone.Screen);
        }

        [Fact]
        public void BenefitsOpenThePlansDocumentWithTheMembersTokenAndShareItTillTheNextStart()
        {
            var phone = AnnWith("Dental Select PPO");
            phone.Do("tap Benefits");
            phone.Do("wait web view");

            Assert.Contains("viewer.html?file=https%3A%2F%2Flocalhost%3A7443%2Fbenefits%2FBP1%2Fdocument%3FmemberCoverageId%3DC1", phone.Screen);
            Assert.Matches(@"opened: share sheet \S+benefitDocument\.pdf \(application/pdf\)", phone.Do("tap Save", "share sheet"));

            var saved = Path.Combine(phone.Folder, "storage", "Android", "data", "com.selveren.app", "cache", "benefitDocument.pdf");
            Assert.StartsWith("%PDF", File.ReadAllText(saved));
            // Killing this phone and starting another on the same folder acts as an app restart;
            // the cached document must be gone afterwards.
            phone.Dispose();
            Start(phone.Folder);
            Assert.False(File.Exists(saved));
        }

        [Fact]
        public void APlanWithNoBenefitsDocumentSaysSo()
        {
            var phone = AnnWith("Dental Care HMO");
            phone.Do("tap Benefits");

            // This coverage has no benefits document, so no web view opens and a notice is shown
            // instead.
            Assert.DoesNotContain("web view", phone.Screen);
            Assert.Contains("Document Not Available.", phone.Do("wait Not Available"));
        }

        [Fact]
        public void UtilizationShowsTheMembersAndDependentsCountersAndAnItemsDetails()
        {
            var phone = AnnWith("Dental Select PPO");
            phone.Do("tap Utilization");
            phone.Do("wait Cleanings");
            // Counters print as used of allowed, here one cleaning of two.
            Assert.Contains("- 1 of 2 visits", phone.Screen);

            phone.Do("tap Annual maximum");
            Assert.Contains("1500", phone.Screen);
            phone.Do("back");

            phone.Do("tap Dependents");
            phone.Do("wait Leo Lee");
            // The Dependents tab lists each dependent under a "== name ==" heading with their own
            // counters.
            Assert.Matches(@"== Leo Lee ==\n- Cleanings\n- 0 of 2 visits", phone.Screen);
            Assert.Matches(@"== Mia Lee ==\n- Cleanings\n- 2 of 2 visits", phone.Screen);
        }
    }
}
