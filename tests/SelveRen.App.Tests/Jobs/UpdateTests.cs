/*
 * Signs in against servers that report a latest app version of 1.1, newer than the app's own, and
 * checks the update prompt: Update opens the store page and Exit closes the app.
 */
using Xunit;

namespace SelveRen.App.Tests.Jobs
{
    /// <summary>
    /// Servers whose latest app version is newer than the app's 1.0.
    /// </summary>
    public class NewerVersionServersFixture : ServersFixture
    {
        /// <summary>
        /// Passes 1.1 to the servers process as LATEST_CLIENT_VERSION.
        /// </summary>
        public NewerVersionServersFixture() : base("1.1")
        {
        }
    }

    /// <summary>
    /// A separate collection gives these tests their own servers process started with this fixture.
    /// </summary>
    [CollectionDefinition("phone with a newer version")]
    public class NewerVersionCollection : ICollectionFixture<NewerVersionServersFixture>
    {
    }

    [Collection("phone with a newer version")]
    public class UpdateTests : JobTest
    {
        public UpdateTests(NewerVersionServersFixture servers) : base(servers)
        {
        }

        [Fact]
        public void SignInOffersTheNewerVersionWhoseUpdateOpensTheStoreAndExitCloses()
        {
            var phone = SignIn("bob@example.org");
            phone.Do("wait Exit");

            Assert.Contains("1.1", phone.Screen);
            Assert.Contains("opened: android.intent.action.VIEW https://play.google.com/store/apps/details?id=com.selveren.app", phone.Do("tap Update"));
            phone.Do("tap Exit");
            // HasExited waits up to five seconds for the phone program to end.
            Assert.True(phone.HasExited);
        }
    }
}

