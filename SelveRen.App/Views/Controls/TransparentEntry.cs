/*
 * Entry subclass exposing a bindable DisabledTextColor, gray by default, with one-way binding.
 */
using Xamarin.Forms;

namespace SelveRen.App.Views.Controls
{
    public class TransparentEntry: Entry
    {
        public static readonly BindableProperty DisabledTextColorProperty =
            BindableProperty.Create("DisabledTextColor", typeof(Color), typeof(Entry), Color.Gray, BindingMode.OneWay);

        /// <summary>
        /// Reads and writes go through the bindable property, so bindings and styles can set it.
        /// </summary>
        public Color DisabledTextColor
        {
            get { return (Color)GetValue(DisabledTextColorProperty); }
            set { SetValue(DisabledTextColorProperty, value); }
        }

        public TransparentEntry() { }
    }
}
