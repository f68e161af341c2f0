// Stand-in for Prism's PrismApplicationBase: builds the container, lets the platform and the app
// register their types, then starts the app.
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism
{
    public abstract class PrismApplicationBase : Application
    {
        protected PrismApplicationBase(IPlatformInitializer initializer)
        {
            var container = new Container();
            Container = container;
            var navigationService = new PageNavigationService(container, this, null);
            NavigationService = navigationService;
            PageNavigationRegistry.Container = container;
            Mvvm.ViewModelLocationProvider.NavigationService = navigationService;
            // Only these services are registered; Prism also registers others, such as its event
            // aggregator and device service.
            container.RegisterInstance<IContainerProvider>(container);
            container.RegisterInstance(NavigationService);
            container.Register<IPageDialogService, PageDialogService>();
            initializer?.RegisterTypes(container);
            RegisterTypes(container);
            OnInitialized();
        }

        public IContainerProvider Container { get; }

        protected INavigationService NavigationService { get; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
