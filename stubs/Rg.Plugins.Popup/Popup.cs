// Stand-in for Rg.Plugins.Popup: popup pages pushed on a stack above the app's main page.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Top,
        Right,
        Bottom
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public interface IPopupAnimation
    {
    }

    /// <summary>
    /// Describes how a popup slides in and out; nothing is animated on this host.
    /// </summary>
    public class MoveAnimation : IPopupAnimation
    {
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
        public Enums.MoveAnimationOptions PositionIn { get; set; }
        public Enums.MoveAnimationOptions PositionOut { get; set; }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public IPopupAnimation Animation { get; set; }

        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        /// <summary>
        /// Unhandled, so the back button closes the popup.
        /// </summary>
        protected override bool OnBackButtonPressed() => false;

        protected virtual void OnAppearingAnimationBegin()
        {
        }

        protected virtual void OnAppearingAnimationEnd()
        {
        }

        internal void SendAppearing()
        {
            OnAppearingAnimationBegin();
            ((IPageController)this).SendAppearing();
            OnAppearingAnimationEnd();
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
    }

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();

        public static Task PopAsync(bool animate = true) => Instance.PopAsync(animate);

        public static Task PopAllAsync(bool animate = true) => Instance.PopAllAsync(animate);

        private class PopupStackNavigation : IPopupNavigation
        {
            private readonly List<PopupPage> _stack = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack => _stack.AsReadOnly();

            /// <summary>
            /// This ignores animate and renders nothing: the page is only parented, stacked and
            /// sent Appearing at once. Rg.Plugins.Popup throws when a page already on the stack is
            /// pushed again, but this adds it a second time.
            /// </summary>
            public Task PushAsync(PopupPage page, bool animate = true)
            {
                page.Parent = Application.Current;
                page.IsPlatformEnabled = true;
                _stack.Add(page);
                page.SendAppearing();
                return Task.CompletedTask;
            }

            /// <summary>
            /// An empty stack makes this do nothing here, where Rg.Plugins.Popup throws.
            /// </summary>
            public Task PopAsync(bool animate = true)
            {
                if (_stack.Count > 0)
                {
                    Remove(_stack[_stack.Count - 1]);
                }

                return Task.CompletedTask;
            }

            public Task PopAllAsync(bool animate = true)
            {
                while (_stack.Count > 0)
                {
                    Remove(_stack[_stack.Count - 1]);
                }

                return Task.CompletedTask;
            }

            private void Remove(PopupPage page)
            {
                _stack.Remove(page);
                ((IPageController)page).SendDisappearing();
                page.Parent = null;
            }
        }
    }
}
