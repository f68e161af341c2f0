/*
 * Android renderer that carries CustomEditorControl's placeholder text, placeholder colour and
 * rounded-corner flag onto the native editor. The first element change saves the native default
 * background, so switching rounded corners off later can put it back. Each later property change
 * updates only the matching native setting.
 */
using Android.Content;
using Android.Graphics.Drawables;
using SelveRen.App.Droid.Renderers;
using SelveRen.App.Views.Controls;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;
using ARelativeLayout = Android.Widget.RelativeLayout;

[assembly: ExportRenderer(typeof(CustomEditorControl), typeof(CustomEditorControlRenderer))]
namespace SelveRen.App.Droid.Renderers
{
    public class CustomEditorControlRenderer : EditorRenderer
    {
        public CustomEditorControlRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Native default background, kept so it can be restored when HasRoundedCorner turns false.
        /// </summary>
        private Drawable originalBackground;
        private bool initial = true;

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            // Captured only once and before ApplyBorder runs, so the saved value is never the
            // rounded shape.
            if (Control != null && initial)
            {
                originalBackground = Control.Background;
                initial = false;
            }
            
            if (e.NewElement != null 
                    && Element is CustomEditorControl customEditorControl)
            {
                if (customEditorControl.HasRoundedCorner)
                    ApplyBorder();

                // Hint, 22-pixel padding on every side and hint colour are set here only when a
                // placeholder is present at attach time.
                if (!string.IsNullOrEmpty(customEditorControl.Placeholder))
                {
                    Control.Hint = customEditorControl.Placeholder;
                    Control.SetPadding(22, 22, 22, 22);
                    Control.SetHintTextColor(customEditorControl.PlaceholderColor.ToAndroid());
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            var customEditorControl = (CustomEditorControl) Element;

            // Each branch handles one property and returns.
            if (CustomEditorControl.PlaceholderProperty.PropertyName == e.PropertyName)
            {
                Control.Hint = customEditorControl.Placeholder;
                return;
            }
            if (CustomEditorControl.PlaceholderColorProperty.PropertyName == e.PropertyName)
            {
                Control.SetHintTextColor(customEditorControl.PlaceholderColor.ToAndroid());
                return;
            }
            if (CustomEditorControl.HasRoundedCornerProperty.PropertyName == e.PropertyName)
            {
                if (customEditorControl.HasRoundedCorner)
                    ApplyBorder();
                else Control.Background = originalBackground;
            }
        }

        /// <summary>
        /// Corner radius 7 with a transparent 2-pixel stroke rounds the corners without drawing a
        /// visible outline.
        /// </summary>
        private void ApplyBorder()
        {
            var shape = new GradientDrawable();
            shape.SetCornerRadius(7);
            shape.SetStroke(2, AColor.Transparent);

            Control.Background = shape;
        }
    }
}
