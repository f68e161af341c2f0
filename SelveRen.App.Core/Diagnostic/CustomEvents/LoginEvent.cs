/*
 * A custom event whose constructor sets its category to user_login.
 */
namespace SelveRen.App.Core.Diagnostic.CustomEvents
{
    public class LoginEvent : CustomEvent
    {
        public LoginEvent() {
            Category = "user_login";
        }
    }
}
