/*
 * Resolves the named AppCenter and Flurry telemetry providers from the app container once and
 * caches them. Registration then starts each provider in turn and waits for it to finish.
 */
using System.Collections.Generic;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Application;

namespace SelveRen.App.Core.Diagnostic
{
    public static class TelemetryHelper
    {
        /// <summary>
        /// Null until the first resolve; after that, the same two-element array is returned on
        /// every call. An entry is null when the container's result is not an ITelemetryProvider.
        /// </summary>
        private static IEnumerable<ITelemetryProvider> _telemetryProviders;

        public static IEnumerable<ITelemetryProvider> ResolveTelemetryProviders()
        {
            if (_telemetryProviders == null)
            {
                var appCenterTelemetry = ResolveTelemetryProvider("AppCenter");
                var flurryTelemetry = ResolveTelemetryProvider("Flurry");

                _telemetryProviders = new[] { appCenterTelemetry, flurryTelemetry };
            }

            return _telemetryProviders;
        }

        public static void RegisterTelemetryProviders()
        {
            var telemetryProviders = ResolveTelemetryProviders();

            foreach (var provider in telemetryProviders)
            {
                try
                {
                    // Blocks until the provider's asynchronous registration completes; a failure
                    // is swallowed so the remaining providers still get registered.
                    provider.RegisterService().GetAwaiter().GetResult();
                }
                catch (System.Exception)
                {
                }
            }
        }

        private static ITelemetryProvider ResolveTelemetryProvider(string providerName)
        {
            return AppContainer.Container.Resolve(typeof(ITelemetryProvider), providerName) as ITelemetryProvider;
        }
    }
}
