using Xunit;

namespace SelveRen.App.Tests.Jobs
{
    [Collection("phone")]
    public class StartTests
    {
        private readonly ServersFixture _servers;

        public StartTests(ServersFixture servers)
        {
            _servers = servers;
        }

        [Fact]
        public void LaunchScreenGivesWayToTheNonSecuredTabs()
        {
            using var phone = new Phone(_servers);

            Assert.Contains("tab: *My Account*", phone.Screen);
            Assert.Contains("tab: Find a Dentist", phone.Screen);
            Assert.Contains("tab: More", phone.Screen);
            Assert.Contains("[Login/Register]", phone.Screen);
        }
    }
}
