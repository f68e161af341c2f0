/*
 * Draws a TransparentEntry as bare text with no padding or background. The text colour follows the
 * enabled state, using TextColor while enabled and DisabledTextColor otherwise. The colour is
 * applied when a control is attached and again whenever the enabled state or either colour
 * property changes.
 */
using Android.Content;
using Android.Views;
using Android.Graphics;
using Android.Widget;
using SelveRen.App.Views.Controls;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(TransparentEntry), typeof(SelveRen.App.Droid.Renderers.TransparentEntryRenderer))]

namespace SelveRen.App.Droid.Renderers
{
    public class TransparentEntryRenderer : EntryRenderer
    {
        /// <summary>
        /// Gives a typed view of the base element, which is null when the element is not a
        /// TransparentEntry.
        /// </summary>
        public new TransparentEntry Element => base.Element as TransparentEntry;

        public TransparentEntryRenderer(Context context)
            : base(context)
        {
        }

        protected override FormsEditText CreateNativeControl()
        {
            var control = base.CreateNativeControl();

            // Zeroing the padding and clearing the background removes the edit text's default
            // inset and underline drawable.
            control.SetPadding(0, 0, 0, 0);
            control.SetBackgroundColor(Android.Graphics.Color.Transparent);

            return control;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Without a native control there is nothing to colour.
            if (Control is null)
            {
                return;
            }

            UpdateTextColor();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Only these three properties affect which colour is chosen.
            if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName
                || e.PropertyName == Entry.TextColorProperty.PropertyName
                || e.PropertyName == TransparentEntry.DisabledTextColorProperty.PropertyName)
            {
                UpdateTextColor();
            }
        }

        private void UpdateTextColor()
        {
            // When IsEnabled is false, DisabledTextColor is used even if TextColor is set.
            Control?.SetTextColor(Element.IsEnabled ? Element.TextColor.ToAndroid() : Element.DisabledTextColor.ToAndroid());
        }
    }
}
