// Stand-in for Lottie.Forms: an animation view that holds what is set on it and shows nothing (missing
// art is a blank placeholder).
using Xamarin.Forms;

namespace Lottie.Forms
{
    public class AnimationView : View
    {
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(string), typeof(AnimationView));

        public string Animation
        {
            get => (string)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        public bool AutoPlay { get; set; }

        public bool Loop { get; set; }
    }
}
