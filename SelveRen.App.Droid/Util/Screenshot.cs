using System.IO;
using System.Threading.Tasks;
using Android.Graphics;
using SelveRen.App.Abstractions.Util;
using Plugin.CurrentActivity;

namespace SelveRen.App.Droid.Util
{
    public class Screenshot : IScreenshot
    {
        public async Task<byte[]> TakeScreenshotAsync()
        {
            await Task.Delay(1000).ConfigureAwait(false);

            // The view is read and drawn on the UI thread, which owns it.
            return await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
            {
                var view = CrossCurrentActivity.Current.Activity.Window.DecorView;

                // The bitmap takes the decor view's current size; Argb8888 keeps the alpha channel.
                var bitmap = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888);
                view.DrawingCacheEnabled = true;
                var canvas = new Canvas(bitmap);
                view.Draw(canvas);
                view.DrawingCacheEnabled = false;

                using (var stream = new MemoryStream())
                {
                    // PNG is lossless, so the quality argument 0 has no effect on the output.
                    bitmap.Compress(Bitmap.CompressFormat.Png, 0, stream);
                    // The native pixels are freed at once rather than left to the collector.
                    bitmap.Recycle();
                    return stream.ToArray();
                }
            }).ConfigureAwait(false);
        }
    }
}
