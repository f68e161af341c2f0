/*
 * Checks the More tab without signing in: the version line, FAQ answers that show only once their
 * question is tapped, and the Dental Health and Terms of Use pages. From a category's questions,
 * two backs return to the More list.
 */
using Xunit;

namespace SelveRen.App.Tests.Jobs
{
    [Collection("phone")]
    public class MoreInfoTests : JobTest
    {
        public MoreInfoTests(ServersFixture servers) : base(servers)
        {
        }

        [Fact]
        public void MoreShowsFaqsDentalHealthTermsAndTheVersion()
        {
            var phone = Start();
            Assert.Contains("Version 1.0 (1) (Dev)", phone.Do("tap More"));

            phone.Do("tap FAQ");
            phone.Do("tap All Other Members");
            phone.Do("wait How do I find a dentist?");
            Assert.DoesNotContain("Open Find a Dentist", phone.Screen);
            Assert.Contains("Open Find a Dentist, choose your plan", phone.Do("tap How do I find a dentist?"));
            phone.Do("back");
            phone.Do("tap FL Medicaid Enrollees");
            phone.Do("wait Do I need a referral");
            Assert.Contains("Call Member Services from Contact Us in the app.", phone.Do("tap Who can I call"));
            phone.Do("back");
            phone.Do("back");

            // The until text makes Do wait if the page arrives after the tap's first screen.
            Assert.Contains("Brush twice a day", phone.Do("tap Dental Health", "Brush"));
            phone.Do("back");
            Assert.Contains("By using this app you agree", phone.Do("tap Terms of Use", "agree"));
        }
    }
}
