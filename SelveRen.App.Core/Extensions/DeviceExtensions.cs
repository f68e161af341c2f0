/*
 * Wraps Xamarin.Forms' fire-and-forget main-thread dispatch in awaitable tasks. The three
 * convenience overloads each adapt their delegate into a Func<Task<T>> and pass it to the last
 * overload. That overload completes a TaskCompletionSource from the UI thread with the result or
 * the exception.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SelveRen.App.Core.Extensions
{
    /// <summary>
    /// Runs work on the UI thread; each task completes when that work, and the task it returns,
    /// has finished there.
    /// </summary>
    public static class DeviceExtensions
    {
        /// <summary>
        /// The bool result only lets the action fit the Task&lt;T&gt; overload; callers see a plain
        /// Task.
        /// </summary>
        public static Task BeginInvokeOnMainThreadAsync(Action action) =>
            BeginInvokeOnMainThreadAsync(() =>
            {
                action();
                return Task.FromResult(true);
            });

        public static Task BeginInvokeOnMainThreadAsync(Func<Task> function) =>
            BeginInvokeOnMainThreadAsync(async () =>
            {
                await function();
                return true;
            });

        public static Task<T> BeginInvokeOnMainThreadAsync<T>(Func<T> function) =>
            BeginInvokeOnMainThreadAsync(() => Task.FromResult(function()));

        public static Task<T> BeginInvokeOnMainThreadAsync<T>(Func<Task<T>> function)
        {
            var completion = new TaskCompletionSource<T>();
            // Device.BeginInvokeOnMainThread returns at once, so the TaskCompletionSource is what
            // lets callers await the work itself.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // An exception from function, whether thrown at once or from the awaited task,
                    // is caught and faults the returned task instead of escaping on the UI thread.
                    completion.SetResult(await function());
                }
                catch (Exception ex)
                {
                    completion.SetException(ex);
                }
            });
            return completion.Task;
        }
    }
}
