// Stand-in for Mono.Android: the Android and Java types the app calls, over the phone's folder and
// records (stubs/Android/Phone.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Host;

namespace Java.IO
{
    public class File
    {
        public File(string path)
        {
            AbsolutePath = path;
        }

        public string AbsolutePath { get; }
    }

    public class IOException : Exception
    {
        public IOException(string message, Exception cause) : base(message, cause)
        {
        }
    }
}

namespace Java.Lang
{
    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}

namespace Android.Util
{
    public enum LogPriority
    {
        Verbose = 2,
        Debug = 3,
        Info = 4,
        Warn = 5,
        Error = 6,
        Assert = 7
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public enum BuildVersionCodes
    {
        O = 26,
        Q = 29
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Fixed at Q here, whereas Android reports the running device's level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
        }
    }

    public static class Environment
    {
        public const string DirectoryDcim = "DCIM";

        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Phone.AppFolder("storage"));
    }
}

namespace Android.Net
{
    public class Uri
    {
        private readonly string _value;

        private Uri(string value)
        {
            _value = value;
        }

        public static Uri Parse(string value) => new Uri(value);

        public static Uri FromParts(string scheme, string ssp, string fragment) =>
            new Uri($"{scheme}:{ssp}" + (fragment == null ? "" : "#" + fragment));

        /// <summary>
        /// Host and port of a hierarchical address, e.g. "localhost:5001".
        /// </summary>
        public string Authority => System.Uri.TryCreate(_value, UriKind.Absolute, out var uri) ? uri.Authority : null;

        public override string ToString() => _value;
    }
}

namespace Android.Content
{
    public class Context
    {
        public Java.IO.File ExternalCacheDir => new Java.IO.File(Phone.AppFolder("storage", "Android", "data", PackageName, "cache"));

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public string PackageName => Phone.PackageName;

        /// <summary>
        /// Starts nothing here: the action and data go as text to Phone.Open, whereas Android
        /// launches a matching activity or throws ActivityNotFoundException.
        /// </summary>
        public void StartActivity(Intent intent) => Phone.Open($"{intent.Action} {intent.Data}".TrimEnd());
    }

    public class Intent
    {
        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; }
        public Android.Net.Uri Data { get; private set; }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }
    }

    public class ContentValues
    {
        internal Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

        public void Put(string key, string value) => Values[key] = value;

        public void Put(string key, long value) => Values[key] = value.ToString();
    }

    /// <summary>
    /// Keeps the gallery: an inserted image row is a file under the phone's Pictures folder.
    /// </summary>
    public class ContentResolver
    {
        private readonly Dictionary<string, string> _files = new Dictionary<string, string>();

        /// <summary>
        /// Unlike Android's MediaStore, this keeps only the display name from the values, always
        /// names the file .png, and numbers rows by how many were inserted.
        /// </summary>
        public Android.Net.Uri Insert(Android.Net.Uri table, ContentValues values)
        {
            values.Values.TryGetValue("_display_name", out var name);
            var path = Path.Combine(Phone.AppFolder("storage", "Pictures"), (name ?? "image") + ".png");
            var uri = Android.Net.Uri.Parse($"{table}/{_files.Count + 1}");
            _files[uri.ToString()] = path;
            return uri;
        }

        public Stream OpenOutputStream(Android.Net.Uri uri)
        {
            // An address this resolver did not insert throws KeyNotFoundException here, where
            // Android throws FileNotFoundException.
            var path = _files[uri.ToString()];
            Phone.Open($"file written {path.Substring(Phone.Folder.Length).TrimStart(Path.DirectorySeparatorChar)}");
            return File.Create(path);
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string Label { get; set; }
    }

    public static class Application
    {
        public static Android.Content.Context Context { get; internal set; }
    }

    /// <summary>
    /// The phone calls the Perform methods as Android calls the lifecycle methods.
    /// </summary>
    public class Activity : Android.Content.Context
    {
        public Android.Views.Window Window { get; } = new Android.Views.Window();

        public void PerformCreate(Android.OS.Bundle savedInstanceState)
        {
            // Sets Application.Context to the activity itself; on Android it is the application's
            // context, not an activity.
            Application.Context = this;
            OnCreate(savedInstanceState);
        }

        public void PerformPause() => OnPause();

        public void PerformResume() => OnResume();

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnResume()
        {
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
    }

    public static class MediaStore
    {
        public static class MediaColumns
        {
            public const string Title = "title";
            public const string DisplayName = "_display_name";
        }

        public static class Images
        {
            public static class ImageColumns
            {
                public const string Description = "description";
                public const string MimeType = "mime_type";
                public const string DateAdded = "date_added";
                public const string DateTaken = "datetaken";
            }

            public static class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/media");
            }
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public static Color Transparent => new Color(0);

        public int ToArgb() => _argb;
    }

    /// <summary>
    /// A blank image of a size; Compress writes it as a valid PNG.
    /// </summary>
    public class Bitmap
    {
        private Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height);

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Format and quality are ignored and no pixels are drawn: this always writes a blank
            // PNG of the bitmap's size.
            Png.WriteBlank(stream, Width, Height);
            return true;
        }

        public void Recycle()
        {
        }

        public sealed class Config
        {
            public static readonly Config Argb8888 = new Config();
        }

        public sealed class CompressFormat
        {
            public static readonly CompressFormat Png = new CompressFormat();
        }
    }

    public class Canvas
    {
        public Canvas(Bitmap bitmap)
        {
        }

        /// <summary>
        /// Draws nothing, so a shader set on the paint never reaches the bitmap.
        /// </summary>
        public void DrawPaint(Paint paint)
        {
        }
    }

    public class Shader
    {
        public enum TileMode
        {
            Clamp,
            Repeat,
            Mirror
        }
    }

    public class LinearGradient : Shader
    {
        public LinearGradient(float x0, float y0, float x1, float y1, Color color0, Color color1, TileMode tile)
        {
        }
    }

    public class Paint
    {
        public bool Dither { get; set; }

        public void SetShader(Shader shader)
        {
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
    }

    public class GradientDrawable : Drawable
    {
        public GradientDrawable()
        {
        }

        public GradientDrawable(Orientation orientation, int[] colors)
        {
        }

        public enum Orientation
        {
            TopBottom,
            BottomTop
        }

        public void SetCornerRadius(float radius)
        {
        }

        public void SetStroke(int width, Android.Graphics.Color color)
        {
        }
    }
}

namespace Android.Views
{
    public class View
    {
        public View(Android.Content.Context context)
        {
            Context = context;
        }

        public Android.Content.Context Context { get; }
        /// <summary>
        /// A fixed 360 by 640 until set, where Android sizes a view by layout.
        /// </summary>
        public int Width { get; set; } = 360;
        public int Height { get; set; } = 640;
        public bool DrawingCacheEnabled { get; set; }
        public Android.Graphics.Drawables.Drawable Background { get; set; }

        public void Draw(Android.Graphics.Canvas canvas) => OnDraw(canvas);

        internal virtual void OnDraw(Android.Graphics.Canvas canvas)
        {
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public void SetBackgroundColor(Android.Graphics.Color color)
        {
        }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Android.Content.Context context) : base(context)
        {
        }

        internal override void OnDraw(Android.Graphics.Canvas canvas) => DispatchDraw(canvas);

        protected virtual void DispatchDraw(Android.Graphics.Canvas canvas)
        {
        }
    }

    public class Window
    {
        public View DecorView { get; } = new View(null);
    }
}

namespace Android.Widget
{
    public class TextView : Android.Views.View
    {
        public TextView(Android.Content.Context context) : base(context)
        {
        }

        public string Hint { get; set; }
        public string Text { get; set; }

        public void SetHintTextColor(Android.Graphics.Color color)
        {
        }

        public void SetTextColor(Android.Graphics.Color color)
        {
        }
    }

    public class EditText : TextView
    {
        public EditText(Android.Content.Context context) : base(context)
        {
        }
    }

    public class RelativeLayout : Android.Views.ViewGroup
    {
        public RelativeLayout(Android.Content.Context context) : base(context)
        {
        }
    }
}

namespace Android.Support.V4.View
{
    public static class ViewCompat
    {
        public static void SetBackground(Android.Views.View view, Android.Graphics.Drawables.Drawable background) => view.Background = background;
    }
}

namespace Android.Webkit
{
    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
        IDictionary<string, string> RequestHeaders { get; }
    }

    public class WebResourceResponse
    {
        public WebResourceResponse(string mimeType, string encoding, Stream data)
        {
            MimeType = mimeType;
            Encoding = encoding;
            Data = data;
        }

        public string MimeType { get; }
        public string Encoding { get; }
        public Stream Data { get; }
    }

    public class WebViewClient
    {
        public virtual WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request) => null;

        public virtual void OnPageFinished(WebView view, string url)
        {
        }
    }

    public class WebSettings
    {
        public bool AllowUniversalAccessFromFileURLs { get; set; }
    }

    /// <summary>
    /// Records the address it loads and finishes loading it at once: there is no browser engine.
    /// </summary>
    public class WebView : Android.Views.ViewGroup
    {
        private WebViewClient _client = new WebViewClient();

        public WebView(Android.Content.Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }

        public void SetWebViewClient(WebViewClient client) => _client = client;

        /// <summary>
        /// Calls OnPageFinished at once without fetching anything, and ShouldInterceptRequest is
        /// never called, unlike Android's asynchronous load.
        /// </summary>
        public void LoadUrl(string url)
        {
            Url = url;
            _client.OnPageFinished(this, url);
        }
    }
}
