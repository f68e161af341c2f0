/*
 * Walks a guest through the contact form: empty and invalid fields block the e-mail, valid input
 * opens an e-mail with the comment, and the numbers page opens the dialer.
 */
using Xunit;

namespace SelveRen.App.Tests.Jobs
{
    [Collection("phone")]
    public class ContactUsTests : JobTest
    {
        public ContactUsTests(ServersFixture servers) : base(servers)
        {
        }

        [Fact]
        public void FormIsValidatedThenEmailedAndNumbersCanBeCalled()
        {
            var phone = Start();
            phone.Do("tap More");
            phone.Do("tap Contact Us");

            // Submitting the empty form shows each required message under its field and opens no
            // e-mail.
            phone.Do("tap Submit");
            Assert.Contains("<First Name: >\nFirst name is required", phone.Screen);
            Assert.Contains("Comment is required", phone.Screen);
            Assert.DoesNotContain("opened: e-mail", phone.Screen);
            // The form has already been validated, so typing an invalid name shows its error at
            // once.
            Assert.Contains("Only letters are allowed", phone.Do("type First Name = Ann2"));

            phone.Do("type First Name = Ann");
            phone.Do("type Last Name = Lee");
            phone.Do("type State = IL");
            phone.Do("type Phone = 3125550199");
            phone.Do("type Comment = Please call me");
            phone.Do("tap Submit", "opened: e-mail");
            Assert.Matches(@"opened: e-mail to app@contoso\.example, subject ""[^""]+"", body ""[^""]*Please call me", phone.Screen);
            // After the e-mail opens, the app is back on the More screen.
            Assert.Contains("[More]", phone.Screen);

            phone.Do("tap Contact Us");
            phone.Do("tap See contact numbers");
            Assert.Contains("opened: dialer tel:5550100101", phone.Do("tap fas-phone"));
        }
    }
}
