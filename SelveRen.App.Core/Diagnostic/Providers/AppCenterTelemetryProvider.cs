/*
 * Reports analytics events and handled exceptions to App Center, using per-platform app secrets
 * read from configuration. RegisterService starts the SDK with its analytics and crash modules,
 * and TrackEvent and TrackError pass their arguments straight to those modules.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Abstractions.Services;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace SelveRen.App.Core.Diagnostic.Providers
{
    public class AppCenterTelemetryProvider : ITelemetryProvider, ITelemetryTracker
    {
        private readonly IConfiguration _configuration;

        public AppCenterTelemetryProvider(IConfiguration configuration) => _configuration = configuration;

        public string Type => "AppCenter";

        public async Task RegisterService()
        {
            // Both secrets go in one "ios=…;android=…" string, so the SDK picks the one for the
            // platform it runs on.
            AppCenter.Start(
                $"ios={_configuration.GetString("appcenter.ios")};" +
                $"android={_configuration.GetString("appcenter.android")}",
                typeof(Analytics), typeof(Crashes));

            // The SDK and each module are switched on in turn; ConfigureAwait(false) lets each
            // continuation run without the caller's synchronization context.
            await AppCenter.SetEnabledAsync(true).ConfigureAwait(false);
            await Analytics.SetEnabledAsync(true).ConfigureAwait(false);
            await Crashes.SetEnabledAsync(true).ConfigureAwait(false);
        }

        public void TrackEvent(string eventName, Dictionary<string, string> properties)
            => Analytics.TrackEvent(eventName, properties);

        /// <summary>
        /// The exception is logged as a handled error with its properties, so the app keeps
        /// running.
        /// </summary>
        public void TrackError(Exception ex, Dictionary<string, string> properties)
            => Crashes.TrackError(ex, properties);
    }
}
