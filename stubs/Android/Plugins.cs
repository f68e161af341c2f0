// Stand-in for Plugin.CurrentActivity, the Flurry agent (records what is logged, printed by the phone)
// and OkHttp (requests made through HttpClient).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using Android.Host;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Android.App.Activity Activity { get; set; }
        void Init(Android.App.Activity activity, Android.OS.Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivity();

        private class CurrentActivity : ICurrentActivity
        {
            public Android.App.Activity Activity { get; set; }

            public void Init(Android.App.Activity activity, Android.OS.Bundle bundle) => Activity = activity;
        }
    }
}

namespace Flurry.Analytics
{
    public static class FlurryAgent
    {
        public static List<string> Logged { get; } = new List<string>();

        public static void SetLogEnabled(bool enabled) => Log($"log enabled {enabled}");

        public static void SetLogEvents(bool enabled) => Log($"log events {enabled}");

        public static void SetCaptureUncaughtExceptions(bool enabled) => Log($"capture uncaught exceptions {enabled}");

        public static void SetLogLevel(Android.Util.LogPriority level) => Log($"log level {level}");

        /// <summary>
        /// The API key and activity are ignored and nothing leaves the process: this and every
        /// other agent call here only adds a line to Logged and writes it to the console, unlike
        /// the Flurry agent, which reports to its service.
        /// </summary>
        public static void Init(Android.App.Activity activity, string apiKey) => Log("init");

        public static void OnStartSession(Android.App.Activity activity) => Log("session started");

        internal static void Log(string entry)
        {
            lock (Logged)
            {
                Logged.Add(entry);
            }

            Console.WriteLine($"[Flurry] {entry}");
        }
    }
}

namespace Flurry.Analytics.Portable
{
    public static class AnalyticsApi
    {
        public static void LogError(Exception exception) => FlurryAgent.Log($"error {exception.GetType().Name}: {exception.Message}");

        public static void LogEvent(string eventName, Dictionary<string, string> properties) =>
            FlurryAgent.Log($"event {eventName} {string.Join(", ", (properties ?? new Dictionary<string, string>()).Select(p => $"{p.Key}={p.Value}"))}".TrimEnd());
    }
}

namespace OkHttp
{
    public class OkHttpClient
    {
        internal static readonly HttpClient Http = new HttpClient();

        public Call NewCall(Request request) => new Call(request);
    }

    public class Call
    {
        private readonly Request _request;

        internal Call(Request request)
        {
            _request = request;
        }

        public Response Execute()
        {
            var message = new HttpRequestMessage(HttpMethod.Get, _request.Url);
            foreach (var header in _request.Headers)
            {
                message.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            try
            {
                return new Response(OkHttpClient.Http.SendAsync(message).GetAwaiter().GetResult());
            }
            catch (HttpRequestException e)
            {
                // OkHttp reports a failed connection as an IOException.
                throw new Java.IO.IOException(e.Message, e);
            }
        }
    }

    public class Request
    {
        private Request(string url, List<KeyValuePair<string, string>> headers)
        {
            Url = url;
            Headers = headers;
        }

        internal string Url { get; }
        internal List<KeyValuePair<string, string>> Headers { get; }

        public class Builder
        {
            private readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();
            private string _url;

            public Builder Url(string url)
            {
                _url = url;
                return this;
            }

            public Builder AddHeader(string name, string value)
            {
                _headers.Add(new KeyValuePair<string, string>(name, value));
                return this;
            }

            public Request Build() => new Request(_url, _headers);
        }
    }

    public class Response
    {
        private readonly HttpResponseMessage _message;

        internal Response(HttpResponseMessage message)
        {
            _message = message;
        }

        public string Header(string name) => Header(name, null);

        public string Header(string name, string defaultValue)
        {
            if (_message.Headers.TryGetValues(name, out var values) || _message.Content.Headers.TryGetValues(name, out values))
            {
                // With a repeated header this gives the first value, whereas OkHttp's header gives
                // the last.
                return values.First();
            }

            return defaultValue;
        }

        public ResponseBody Body() => new ResponseBody(_message.Content);
    }

    public class ResponseBody
    {
        private readonly HttpContent _content;

        internal ResponseBody(HttpContent content)
        {
            _content = content;
        }

        public Stream ByteStream() => _content.ReadAsStreamAsync().GetAwaiter().GetResult();
    }
}
