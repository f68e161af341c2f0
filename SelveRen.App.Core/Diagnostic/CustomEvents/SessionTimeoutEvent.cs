/*
 * A custom event whose constructor sets its category to session_timeout.
 */
namespace SelveRen.App.Core.Diagnostic.CustomEvents
{
    public class SessionTimeoutEvent : CustomEvent
    {
        public SessionTimeoutEvent()
        {
            Category = "session_timeout";
        }
    }
}
