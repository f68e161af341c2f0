/*
 * Static entry points that pass telemetry on to each provider that TelemetryHelper resolves.
 * Events and errors go to the providers in turn. Any exception thrown while resolving or calling
 * providers is caught and written to debug output, so it does not reach the caller. CreateTracker
 * builds a Tracker from the calling member's name, a category and the device idiom.
 */
namespace SelveRen.App.Core.Diagnostic
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    using Xamarin.Forms;

    using SelveRen.App.Abstractions.Services;

    public class Telemetry
    {
        /// <summary>
        /// CallerMemberName fills method with the caller's name unless one is passed, so a call
        /// from OnAppearing records "OnAppearing".
        /// </summary>
        public static Tracker CreateTracker(
            string category,
            [CallerMemberName] string method = "")
        {
            var data = new TrackerData()
            {
                Method = method,
                Category = category,
                Idiom = Device.Idiom != TargetIdiom.Unsupported ? Device.Idiom.ToString() : null,
            };

            var tracker = new Tracker(data);

            return tracker;
        }

        public static void TrackEvent(ICustomEvent customEvent)
        {
            // Forwards to the string overload, so the same per-provider loop and exception catch
            // apply.
            Telemetry.TrackEvent(customEvent.Category, customEvent.Properties);
        }

        public static void TrackError(
            Exception e,
            Dictionary<string, string> properties = null)
        {
            try
            {
                var telemetryImplementations = TelemetryHelper.ResolveTelemetryProviders();

                // An exception from one provider ends the loop, so providers after it do not
                // receive this error.
                foreach (var implementation in telemetryImplementations)
                {
                    // Providers get an empty dictionary instead of null when no properties are
                    // given; TrackEvent, by contrast, passes its properties through unchanged.
                    implementation.TrackError(e, properties ?? new Dictionary<string, string>());
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Telemetry TrackEvent exception: ", ex.Message);
            }
        }

        public static void TrackEvent(string category, Dictionary<string, string> properties)
        {
            try
            {
                var telemetryImplementations = TelemetryHelper.ResolveTelemetryProviders();

                foreach (var implementation in telemetryImplementations)
                {
                    implementation.TrackEvent(category, properties);
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine("Telemetry TrackEvent exception: ", e.Message);
            }
        }
    }
}
