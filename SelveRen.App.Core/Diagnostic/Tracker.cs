/*
 * Times an operation from construction until disposal and reports it as a telemetry event. The
 * constructor starts a stopwatch, and callers may mark a failure or set a message on the shared
 * TrackerData. Dispose then records the elapsed milliseconds and sends Category with the
 * Properties map.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace SelveRen.App.Core.Diagnostic
{
    public class Tracker : IDisposable
    {
        private readonly Stopwatch _timer;

        internal Tracker() : this(null)
        {
        }

        internal Tracker(TrackerData data)
        {
            _timer = new Stopwatch();
            _timer.Start();

            Data = data;
        }

        public TrackerData Data { get; private set; }

        public void Dispose()
        {
            EndTracking();
        }

        public void TrackException(Exception ex)
        {
            // Setting the failure flag together with the exception makes Properties add an error
            // entry.
            Data.IsSuccess = false;
            Data.Exception = ex;
        }

        public void SetStatusAndMessage(bool status, string message)
        {
            // This can overwrite IsSuccess, so passing true after TrackException drops the error
            // entry.
            Data.IsSuccess = status;
            Data.Message = message;
        }

        private void EndTracking()
        {
            Data.Elapsed = _timer.ElapsedMilliseconds;

            _timer.Stop();

            // Telemetry is sent only when Xamarin.Forms reports a supported device idiom.
            if (Xamarin.Forms.Device.Idiom != Xamarin.Forms.TargetIdiom.Unsupported)
            {
                // Any exception from sending is swallowed, so a telemetry failure does not escape
                // Dispose.
                try
                {
                    Telemetry.TrackEvent(Data.Category, Data.Properties);
                }
                catch (Exception)
                {
                }
            }

        }
    }

    public class TrackerData
    {
        public string Category { get; set; }
        public string Method { get; set; }
        public string Idiom { get; set; }
        public double Elapsed { get; set; }
        public bool IsSuccess { get; set; } = true;
        public string Message { get; set; }
        public Exception Exception { get; set; }
        /// <summary>
        /// Builds a new dictionary on each read. For example, a failed call with Elapsed 42, an
        /// exception and no message yields method, idiom, success False, duration 42 and error.
        /// </summary>
        public Dictionary<string, string> Properties
        {
            get
            {
                var result = new Dictionary<string, string>{
                    { "method", Method },
                    { "idiom", Idiom },
                    { "success", IsSuccess.ToString() },
                    { "duration", Elapsed.ToString() }
                };

                if (!IsSuccess && Exception != null)
                {
                    result.Add("error", Exception.ToString());
                }

                if (!string.IsNullOrWhiteSpace(Message))
                {
                    result.Add("message", Message);
                }

                return result;
            }
        }
    }
}
