/*
 * Checks the first screen after launch with no one signed in: three tabs with My Account marked as
 * selected by asterisks, and the Login/Register button.
 */
using Xunit;

namespace SelveRen.App.Tests.Jobs
{
    [Collection("phone")]
    public class StartTests : JobTest
    {
        public StartTests(ServersFixture servers) : base(servers)
        {
        }

        [Fact]
        public void LaunchScreenGivesWayToTheNonSecuredTabs()
        {
            var phone = Start();

            Assert.Contains("tab: *My Account*", phone.Screen);
            Assert.Contains("tab: Find a Dentist", phone.Screen);
            Assert.Contains("tab: More", phone.Screen);
            Assert.Contains("[Login/Register]", phone.Screen);
        }
    }
}
