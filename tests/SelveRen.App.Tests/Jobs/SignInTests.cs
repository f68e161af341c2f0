/*
 * Checks the sign-in paths: a member with two coverages chooses one on a picker and can switch
 * later, a member with one coverage lands directly on My Account, a wrong password stays on the
 * sign-in page, and a password reset signs the member in. The account header prints name, plan and
 * member number on consecutive lines.
 */
using Xunit;

namespace SelveRen.App.Tests.Jobs
{
    [Collection("phone")]
    public class SignInTests : JobTest
    {
        public SignInTests(ServersFixture servers) : base(servers)
        {
        }

        [Fact]
        public void MemberWithTwoCoveragesPicksOneThenChangesCoverage()
        {
            var phone = SignIn("ann@example.org");
            phone.Do("wait Member #SR1001-50");
            Assert.Contains("[Select Coverage]", phone.Screen);
            // A coverage named Old Plan is not offered on the picker.
            Assert.DoesNotContain("Old Plan", phone.Screen);

            phone.Do("tap Dental Care HMO");
            phone.Do("wait Ann Lee");
            Assert.Matches(@"Ann Lee\nDental Care HMO\nSR1001-50", phone.Screen);
            // Under this coverage ID Card is enabled while Assigned Providers and Billing print as
            // disabled.
            Assert.Matches(@"\nID Card\n(.|\n)*\nAssigned Providers \(disabled\)\n(.|\n)*\nBilling \(disabled\)\n", phone.Screen);

            phone.Do("tap Select Coverage");
            phone.Do("tap Dental Select PPO");
            phone.Do("wait SR1001-00");
            // The member number suffix follows the chosen coverage, -50 before and -00 after.
            Assert.Matches(@"Ann Lee\nDental Select PPO\nSR1001-00", phone.Screen);
            Assert.DoesNotContain("(disabled)", phone.Screen);
        }

        [Fact]
        public void MemberWithOneCoverageGoesStraightIn()
        {
            var phone = SignIn("bob@example.org");

            // Asterisks mark the selected tab; no Exit button shows because these servers announce
            // no newer version.
            Assert.Matches(@"tab: \*My Account\*(.|\n)*Bob Stone\nMedicaid Dental\nSR1002-00", phone.Screen);
            Assert.DoesNotContain("[Exit]", phone.Screen);
        }

        [Fact]
        public void WrongPasswordStaysOnTheSignInPageAndCancelReturns()
        {
            var phone = Start();
            phone.Do("tap Login/Register");
            phone.Do("type Email = bob@example.org");
            phone.Do("type Password = nope");

            Assert.Contains("Invalid username or password.", phone.Do("tap Sign in"));
            phone.Do("tap Cancel");
            Assert.Contains("[Login/Register]", phone.Screen);
            Assert.DoesNotContain("[Sign in]", phone.Screen);
        }

        [Fact]
        public void ForgotPasswordSetsANewOneAndSignsIn()
        {
            var phone = Start();
            phone.Do("tap Login/Register");
            phone.Do("tap Forgot your password?");
            Assert.Contains("[Reset your password]", phone.Screen);

            phone.Do("type Email = cara@example.org");
            phone.Do("type New password = Smile123");
            phone.Do("tap Change password");
            // After the change the member is signed in and their name appears.
            Assert.Contains("Cara Diaz", phone.Do("wait Cara Diaz"));
        }
    }
}
