/*
 * Adds an awaitable height animation that tweens HeightRequest and completes its task when the
 * animation ends.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SelveRen.App.Extensions
{
    public static class AnimationExtensions
    {
        /// <summary>
        /// Animates HeightRequest from its current value to the given height.
        /// </summary>
        public static Task AnimateHeight(this VisualElement view, double height, uint length, Easing easing)
        {
            var done = new TaskCompletionSource<bool>();
            // HeightRequest is negative until it is set, and then the rendered Height is the
            // starting point.
            var from = view.HeightRequest < 0 ? view.Height : view.HeightRequest;
            // The animation ticks every 16 ms; the task result is false when the animation is
            // cancelled.
            new Animation(v => view.HeightRequest = v, from, height).Commit(view, nameof(AnimateHeight), 16, length, easing, (v, cancelled) => done.TrySetResult(!cancelled));
            return done.Task;
        }
    }
}
