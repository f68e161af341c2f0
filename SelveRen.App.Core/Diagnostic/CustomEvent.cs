/*
 * Carries a telemetry event's category and string properties, with Properties starting as an empty
 * dictionary.
 */
using System.Collections.Generic;

namespace SelveRen.App.Core.Diagnostic
{
    public class CustomEvent : ICustomEvent
    {
        public CustomEvent()
        {
            Properties = new Dictionary<string, string>();
        }

        public string Category { get; set; }
        public virtual Dictionary<string, string> Properties { get; set; }
    }
}
