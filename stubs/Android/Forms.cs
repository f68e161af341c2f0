// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init installs headless platform services (the
// phone's UI thread, timers, alerts and action sheets held as the phone's dialogs, OpenUri recorded as
// an intent); the activity starts the app and relays sleep and resume; renderer base classes create
// their native control and call OnElementChanged and OnElementPropertyChanged.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Host;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            if (IsInitialized)
            {
                return;
            }

            IsInitialized = true;
            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            // Alerts and action sheets are not drawn on a screen as on Android: each becomes a
            // Dialog added to Phone.Dialogs, and answering an alert with its accept button gives
            // true.
            MessagingCenter.Subscribe<Page, AlertArguments>(activity, Page.AlertSignalName, (page, alert) =>
                Show(new Dialog(alert.Title, alert.Message, new[] { alert.Accept, alert.Cancel }, answer => alert.SetResult(answer == alert.Accept))));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(activity, Page.ActionSheetSignalName, (page, sheet) =>
                Show(new Dialog(sheet.Title, null, sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }), sheet.SetResult)));
        }

        private static void Show(Dialog dialog)
        {
            lock (Phone.Dialogs)
            {
                Phone.Dialogs.Add(dialog);
            }
        }

        private class PlatformServices : IPlatformServices
        {
            private static readonly HttpClient Http = new HttpClient();

            public bool IsInvokeRequired => !Phone.Ui.IsCurrent;
            /// <summary>
            /// Always Light, whereas on Android the requested theme follows the device's night mode
            /// setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => Phone.Ui.Post(action);

            public Ticker CreateTicker() => new UiTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                {
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
                }
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: case NamedSize.Caption: return 12;
                    case NamedSize.Medium: case NamedSize.Subtitle: return 16;
                    case NamedSize.Large: case NamedSize.Title: case NamedSize.Header: return 22;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            /// <summary>
            /// The cancellation token is ignored in this stub, while the Android platform services
            /// pass it on to the request.
            /// </summary>
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Http.GetStreamAsync(uri);

            /// <summary>
            /// Throws in this stub, where the Android platform services return the app's isolated
            /// storage.
            /// </summary>
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            /// <summary>
            /// No activity is started; the view intent is only recorded as text, read back through
            /// Phone.Opened.
            /// </summary>
            public void OpenUriAction(Uri uri) => Phone.Open($"android.intent.action.VIEW {uri}");

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => Phone.Ui.Post(() =>
                {
                    if (!callback())
                    {
                        timer.Dispose();
                    }
                }), null, interval, interval);
            }

            public void QuitApplication() => Phone.Open("app closed");

            /// <summary>
            /// Every view measures 40 high and as wide as the width constraint, capped at 360,
            /// instead of measuring a native view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
                new SizeRequest(new Size(Math.Min(widthConstraint, 360), 40));
        }

        private class PhoneDeviceInfo : DeviceInfo
        {
            /// <summary>
            /// Fixed metrics of 1080 by 1920 pixels at scale 3, where Android reads them from the
            /// display.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        private class SystemResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// An empty dictionary, so the device styles that the Android provider supplies are
            /// absent.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        private Application _application;

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// Makes the app the phone's running application and starts it.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            _application = application;
            application.DescendantAdded += (s, e) => EnablePlatform(e.Element);
            application.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    EnablePlatform(application.MainPage);
                }
            };
            EnablePlatform(application.MainPage);
            application.SendStart();
        }

        /// <summary>
        /// Marks an element and what it holds as shown by the platform, as creating their renderers
        /// does on a phone; a page shows its alerts only then.
        /// </summary>
        public static void EnablePlatform(Element element)
        {
            if (element == null)
            {
                return;
            }

            if (element is VisualElement visual)
            {
                visual.IsPlatformEnabled = true;
            }

            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                EnablePlatform(child);
            }
        }

        protected override void OnPause() => _application?.SendSleep();

        protected override void OnResume() => _application?.SendResume();
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color color) =>
            new global::Android.Graphics.Color((int)((uint)(color.A * 255) << 24 | (uint)(color.R * 255) << 16 | (uint)(color.G * 255) << 8 | (uint)(color.B * 255)));
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    /// <summary>
    /// What the phone calls to give a renderer its element.
    /// </summary>
    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        void SetElement(VisualElement element);
    }

    public class FormsViewGroup : global::Android.Views.ViewGroup
    {
        public FormsViewGroup(global::Android.Content.Context context) : base(context)
        {
        }
    }

    public class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            if (old != null)
            {
                old.PropertyChanged -= OnElementPropertyChanged;
            }

            Element = (TElement)element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
            if (Element != null)
            {
                Element.PropertyChanged += OnElementPropertyChanged;
            }
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected virtual TNativeView CreateNativeControl() => null;

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            base.OnElementChanged(e);
            if (Control == null && e.NewElement != null)
            {
                Control = CreateNativeControl();
            }
        }
    }

    public class FormsEditText : global::Android.Widget.EditText
    {
        public FormsEditText(global::Android.Content.Context context) : base(context)
        {
        }
    }

    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);
    }

    public class EditorRenderer : ViewRenderer<Editor, FormsEditText>
    {
        public EditorRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);
    }

    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        [Obsolete("Use the constructor that takes a Context")]
        public WebViewRenderer() : base(global::Android.App.Application.Context)
        {
        }

        public WebViewRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        protected override global::Android.Webkit.WebView CreateNativeControl() => new global::Android.Webkit.WebView(Context);
    }
}
