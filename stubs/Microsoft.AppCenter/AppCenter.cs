// Stand-in for Microsoft.AppCenter (telemetry service): records what is started, enabled and tracked
// in Recorded, and writes each record to the console, where the phone stand-in shows it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static List<string> Recorded { get; } = new List<string>();

        /// <summary>
        /// The app secret is ignored and nothing goes to the App Center service. Start, like every
        /// call here, only adds a line to Recorded and to the console.
        /// </summary>
        public static void Start(string appSecret, params Type[] services) =>
            Record($"start {string.Join(", ", services.Select(s => s.Name))}");

        public static Task SetEnabledAsync(bool enabled)
        {
            Record($"enabled {enabled}");
            return Task.CompletedTask;
        }

        internal static void Record(string entry)
        {
            lock (Recorded)
            {
                Recorded.Add(entry);
            }

            Console.WriteLine($"[AppCenter] {entry}");
        }

        internal static string Format(IDictionary<string, string> properties) =>
            properties == null ? "" : string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"));
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static Task SetEnabledAsync(bool enabled)
        {
            AppCenter.Record($"analytics enabled {enabled}");
            return Task.CompletedTask;
        }

        public static void TrackEvent(string name, IDictionary<string, string> properties = null) =>
            AppCenter.Record($"event {name} {AppCenter.Format(properties)}".TrimEnd());
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static Task SetEnabledAsync(bool enabled)
        {
            AppCenter.Record($"crashes enabled {enabled}");
            return Task.CompletedTask;
        }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null) =>
            AppCenter.Record($"error {exception.GetType().Name}: {exception.Message} {AppCenter.Format(properties)}".TrimEnd());
    }
}
