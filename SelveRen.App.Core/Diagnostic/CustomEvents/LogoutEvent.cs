/*
 * A custom event whose constructor sets its category to user_logout.
 */
namespace SelveRen.App.Core.Diagnostic.CustomEvents
{
    public class LogoutEvent : CustomEvent
    {
        public LogoutEvent()
        {
            Category = "user_logout";
        }
    }
}
