/*
 * Records named events and exceptions, each with a string-to-string property dictionary for extra
 * context.
 */
using System;
using System.Collections.Generic;

namespace SelveRen.App.Abstractions.Services
{
    public interface ITelemetryTracker
    {
        void TrackEvent(string eventName, Dictionary<string, string> properties);
        void TrackError(Exception ex, Dictionary<string, string> properties);
    }
}
