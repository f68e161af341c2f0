/*
 * A custom event whose constructor sets its category to session_expired.
 */
namespace SelveRen.App.Core.Diagnostic.CustomEvents
{
    public class SessionExpiredEvent : CustomEvent
    {
        public SessionExpiredEvent() {
            Category = "session_expired";
        }
    }
}
