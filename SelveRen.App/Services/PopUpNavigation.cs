/*
 * Shows popup pages by route name. The page type comes from the Prism page registry and is created
 * by reflection. Prism's view model locator then gives the page its view model, the view model is
 * initialized, and the page goes onto the Rg popup stack. Pushes and pops run on the main thread,
 * and the shorter overloads default to animating with empty parameters.
 */
using System;
using System.Threading.Tasks;
using SelveRen.App.Core.Abstractions;
using SelveRen.App.Core.Extensions;
using Prism.Mvvm;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace SelveRen.App.Services
{
    /// <summary>
    /// Shows the popup page registered under a route, with its view model, above the app.
    /// </summary>
    public class PopUpNavigation : IPopUpNavigation
    {
        public Task PushAsync(string targetType) => PushAsync(targetType, true);

        public Task PushAsync(string targetType, bool animate) => PushAsync(targetType, animate, new NavigationParameters());

        public Task PushAsync(string targetType, bool animate, NavigationParameters navigationParameters) =>
            DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                // The cast throws if the registered type is not a PopupPage.
                var page = (PopupPage)Activator.CreateInstance(PageNavigationRegistry.GetPageType(targetType));
                // The callback makes the located view model the page's BindingContext, which the
                // steps below read.
                ViewModelLocationProvider.AutoWireViewModelChanged(page, (view, viewModel) => ((Page)view).BindingContext = viewModel);
                // Initialization finishes before the push, so the data is ready when the page
                // appears; OnNavigatedTo runs only after the push completes.
                if (page.BindingContext is IInitializeAsync initialize)
                {
                    await initialize.InitializeAsync(navigationParameters);
                }

                await PopupNavigation.Instance.PushAsync(page, animate);
                (page.BindingContext as INavigatedAware)?.OnNavigatedTo(navigationParameters);
            });

        public Task PopAsync() => PopAsync(true);

        /// <summary>
        /// Pops the topmost popup on the main thread.
        /// </summary>
        public Task PopAsync(bool animate) => DeviceExtensions.BeginInvokeOnMainThreadAsync(() => PopupNavigation.Instance.PopAsync(animate));
    }
}
