/*
 * Describes an event as a category plus string-to-string properties.
 */
using System.Collections.Generic;

namespace SelveRen.App.Core.Diagnostic
{
    public interface ICustomEvent
    {
        string Category { get; }

        Dictionary<string, string> Properties { get; }
    }
}
