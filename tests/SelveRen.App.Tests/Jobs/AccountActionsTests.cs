/*
 * Signs a member in on the phone and checks account actions. The tests cover the billing link,
 * password change, turning off two-factor, logging out, a session that ends on resume, and
 * telemetry events. Each step is a text command to the phone, and the tests check the screen or
 * the full transcript.
 */
using Xunit;

namespace SelveRen.App.Tests.Jobs
{
    [Collection("phone")]
    public class AccountActionsTests : JobTest
    {
        public AccountActionsTests(ServersFixture servers) : base(servers)
        {
        }

        [Fact]
        public void BillingPasswordTwoFactorAndLogOut()
        {
            var phone = SignIn("ann@example.org");
            phone.Do("wait Member #SR1001-50");
            phone.Do("tap Dental Select PPO");
            phone.Do("wait Ann Lee");

            // The second argument names the text to wait for. Billing must open the browser at a
            // session address carrying the selected coverage C1.
            Assert.Contains("opened: browser https://billing.example/hps/session?memberCoverageId=C1", phone.Do("tap Billing", "opened: browser"));

            phone.Do("tap Change Password");
            Assert.Contains("[Reset your password]", phone.Screen);
            phone.Do("type Email = ann@example.org");
            phone.Do("type New password = Smile123");
            Assert.Contains("Ann Lee", phone.Do("tap Change password"));

            phone.Do("tap Disable Two-Factor Authentication");
            Assert.Contains("[Turn off two-factor authentication]", phone.Screen);
            phone.Do("type Email = ann@example.org");
            phone.Do("type Password = Smile123");
            phone.Do("tap Confirm");
            // Once two-factor has been confirmed off, a second attempt gives an "already disabled"
            // message, and the OK answer closes it.
            Assert.Contains("already disabled", phone.Do("tap Disable Two-Factor Authentication"));
            phone.Do("answer OK");

            phone.Do("tap Log Out");
            Assert.Contains("Are you sure you want to logout?", phone.Screen);
            phone.Do("answer Yes");
            Assert.Contains("[Login/Register]", phone.Screen);
        }

        [Fact]
        public void ResumingWithTheTokenNearExpirySignsTheMemberOut()
        {
            var phone = SignIn("cara@example.org");
            phone.Do("wait Cara Diaz");
            phone.Do("sleep");

            // This member's token is near expiry, so resuming after sleep must show the
            // session-expired message and return to sign-in.
            phone.Do("resume", "Session expired");
            Assert.Contains("Your session has expired", phone.Screen);
            phone.Do("answer OK");
            Assert.Contains("[Login/Register]", phone.Do("wait Login/Register"));
            Assert.Contains("[AppCenter] event session_expired", phone.Transcript);
            Assert.Contains("[Flurry] event session_expired", phone.Transcript);
        }

        [Fact]
        public void TelemetryEventsReachBothProviders()
        {
            var phone = SignIn("bob@example.org");
            phone.Do("tap Log Out");
            phone.Do("answer Yes");
            // The transcript holds all phone output, so events from both telemetry providers can
            // be checked in one place.
            var output = phone.Transcript;

            foreach (var provider in new[] { "[AppCenter]", "[Flurry]" })
            {
                Assert.Contains($"{provider} event screen_shown screen_id=SignIn/SignUp", output);
                Assert.Contains($"{provider} event user_login", output);
                Assert.Contains($"{provider} event screen_shown screen_id=My Account", output);
                Assert.Contains($"{provider} event user_logout", output);
            }
        }
    }
}
