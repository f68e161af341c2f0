// Stand-in for the phone itself: its folder, its settings (phone.json), its UI thread, the dialogs on
// its screen and what it opened (intents, files written). The other stand-ins and the phone program
// (stubs/Device) share this state.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;

namespace Android.Host
{
    public class PhoneSettings
    {
        public bool LocationEnabled { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string PostalCode { get; set; }
        public Dictionary<string, string> Permissions { get; set; } = new Dictionary<string, string>();
    }

    /// <summary>
    /// An alert or action sheet waiting for an answer.
    /// </summary>
    public class Dialog
    {
        private readonly Action<string> _answer;

        public Dialog(string title, string message, IEnumerable<string> buttons, Action<string> answer)
        {
            Title = title;
            Message = message;
            Buttons = buttons.Where(b => !string.IsNullOrEmpty(b)).ToList();
            _answer = answer;
        }

        public string Title { get; }
        public string Message { get; }
        public IReadOnlyList<string> Buttons { get; }

        public void Answer(string button)
        {
            lock (Phone.Dialogs)
            {
                Phone.Dialogs.Remove(this);
            }

            _answer(button);
        }
    }

    public static class Phone
    {
        private static readonly List<string> _opened = new List<string>();

        static Phone()
        {
            Folder = Environment.GetEnvironmentVariable("PHONE_DIR") ?? Path.Combine(Path.GetTempPath(), "selveren-phone");
            var settings = Path.Combine(AppContext.BaseDirectory, "phone.json");
            Settings = File.Exists(settings) ? JsonConvert.DeserializeObject<PhoneSettings>(File.ReadAllText(settings)) : new PhoneSettings();
            var manifest = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            if (File.Exists(manifest))
            {
                var root = XDocument.Load(manifest).Root;
                XNamespace android = "http://schemas.android.com/apk/res/android";
                PackageName = (string)root.Attribute("package");
                VersionName = (string)root.Attribute(android + "versionName");
                VersionCode = (string)root.Attribute(android + "versionCode");
            }
        }

        /// <summary>
        /// The phone's storage; the PHONE_DIR environment variable chooses it.
        /// </summary>
        public static string Folder { get; set; }

        public static PhoneSettings Settings { get; set; }

        public static string PackageName { get; }
        public static string VersionName { get; }
        public static string VersionCode { get; }

        public static UiThread Ui { get; } = new UiThread();

        public static List<Dialog> Dialogs { get; } = new List<Dialog>();

        public static string AppFolder(params string[] parts)
        {
            var path = Path.Combine(new[] { Folder }.Concat(parts).ToArray());
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Records what the phone opened or wrote, e.g. "dialer tel:555".
        /// </summary>
        public static void Open(string what)
        {
            lock (_opened)
            {
                _opened.Add(what);
            }
        }

        /// <summary>
        /// What was opened since the last take; a take clears it.
        /// </summary>
        public static IReadOnlyList<string> Opened(bool take)
        {
            lock (_opened)
            {
                var opened = _opened.ToList();
                if (take)
                {
                    _opened.Clear();
                }

                return opened;
            }
        }
    }

    /// <summary>
    /// The phone's UI thread: work posted to it runs in order on one thread, which is also the
    /// synchronization context of the awaits made there.
    /// </summary>
    public class UiThread
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;
        private int _pending;

        public UiThread()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == _thread;

        /// <summary>
        /// True while nothing is queued or running on the UI thread.
        /// </summary>
        public bool IsIdle => Volatile.Read(ref _pending) == 0;

        public void Post(Action action)
        {
            Interlocked.Increment(ref _pending);
            _queue.Add(action);
        }

        public Task InvokeAsync(Action action)
        {
            var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try
                {
                    action();
                    done.SetResult(true);
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            });
            return done.Task;
        }

        private void Run()
        {
            SynchronizationContext.SetSynchronizationContext(new UiContext(this));
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine($"[phone] unhandled on the UI thread: {ex}");
                }
                finally
                {
                    Interlocked.Decrement(ref _pending);
                }
            }
        }

        private class UiContext : SynchronizationContext
        {
            private readonly UiThread _ui;

            public UiContext(UiThread ui)
            {
                _ui = ui;
            }

            public override void Post(SendOrPostCallback d, object state) => _ui.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (_ui.IsCurrent)
                {
                    d(state);
                }
                else
                {
                    _ui.InvokeAsync(() => d(state)).Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    /// <summary>
    /// Drives Xamarin.Forms animations from a timer on the UI thread.
    /// </summary>
    internal class UiTicker : Ticker
    {
        private Timer _timer;

        protected override void EnableTimer() =>
            _timer = new Timer(_ => Phone.Ui.Post(() => SendSignals()), null, 16, 16);

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}
