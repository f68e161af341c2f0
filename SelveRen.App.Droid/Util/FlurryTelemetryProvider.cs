/*
 * Sends app telemetry to Flurry Analytics on Android. RegisterService must run before tracking so
 * that logging, event logging and capture of uncaught exceptions are turned on. It then starts
 * Flurry with the key read from the configuration and opens a session on the current activity.
 * TrackError and TrackEvent pass calls on to the portable AnalyticsApi.
 */
using Flurry.Analytics;
using Flurry.Analytics.Portable;
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Abstractions.Services;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace SelveRen.App.Droid.Util
{
    public class FlurryTelemetryProvider : ITelemetryProvider, ITelemetryTracker
    {
        private readonly IConfiguration _configuration;

        public FlurryTelemetryProvider(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public string Type => "Flurry";

        public Task RegisterService()
        {
            FlurryAgent.SetLogEnabled(true);
            FlurryAgent.SetLogEvents(true);
            FlurryAgent.SetCaptureUncaughtExceptions(true);
            FlurryAgent.SetLogLevel(Android.Util.LogPriority.Debug);
            // Init has to come before OnStartSession, since the session uses the agent set up with
            // the configured key.
            FlurryAgent.Init(CrossCurrentActivity.Current.Activity, _configuration.GetString("flurry.android"));
            FlurryAgent.OnStartSession(CrossCurrentActivity.Current.Activity);

            // All setup is synchronous, so a completed task is returned.
            return Task.FromResult(0);
        }

        public void TrackError(Exception ex, Dictionary<string, string> properties)
        {
            // Only the exception is logged; the properties argument is dropped.
            AnalyticsApi.LogError(ex);
        }

        public void TrackEvent(string eventName, Dictionary<string, string> properties)
        {
            AnalyticsApi.LogEvent(eventName, properties);
        }
    }
}
