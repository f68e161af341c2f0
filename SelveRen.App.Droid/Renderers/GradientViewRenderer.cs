using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using SelveRen.App.Droid.Renderers;
using SelveRen.App.Views.Controls;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(GradientView), typeof(GradientViewRenderer))]

namespace SelveRen.App.Droid.Renderers
{
    public class GradientViewRenderer : VisualElementRenderer<GradientView>
    {
        public GradientViewRenderer(Context context) : base(context)
        {
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            // Above API 26 the gradient becomes the view background; 26 and below paint a shader
            // straight onto the canvas. The children are drawn after either.
            if (Build.VERSION.SdkInt > BuildVersionCodes.O)
            {
                var orientation = GradientDrawable.Orientation.TopBottom;
                // With TopBottom, the first color sits at the top, so the order here matters.
                var colors = new[]
                {
                    Element.TopColor.ToAndroid().ToArgb(),
                    Element.BottomColor.ToAndroid().ToArgb()
                };

                var gradient = new GradientDrawable(orientation, colors);

                // Set once: a new background invalidates the view, which would draw it again.
                if (!(Background is GradientDrawable))
                {
                    ViewCompat.SetBackground(this, gradient);
                }
            }
            else
            {
                // The gradient runs from y=0 to Height, spanning the full view; Mirror only
                // affects pixels outside that range.
                var gradient = new LinearGradient(0, 0, 0, Height, Element.TopColor.ToAndroid(), Element.BottomColor.ToAndroid(), Shader.TileMode.Mirror);

                var paint = new Paint
                {
                    Dither = true
                };
                paint.SetShader(gradient);

                canvas.DrawPaint(paint);
            }

            base.DispatchDraw(canvas);
        }
    }
}
