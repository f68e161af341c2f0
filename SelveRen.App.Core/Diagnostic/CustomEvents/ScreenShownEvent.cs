/*
 * A custom event with category screen_shown that stores the given screen name under the screen_id
 * property.
 */
namespace SelveRen.App.Core.Diagnostic.CustomEvents
{
    public class ScreenShownEvent : CustomEvent
    {
        public ScreenShownEvent(string screenName)
        {
            Category = "screen_shown";
            Properties.Add("screen_id", screenName);
        }
    }
}
