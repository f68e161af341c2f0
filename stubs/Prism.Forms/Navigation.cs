// Stand-in for Prism.Navigation: parameters, the navigation interfaces the view models implement, and
// a page navigation service that creates registered pages by route, wires their view models and calls
// the navigation hooks on pages and view models.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Prism.Services;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        void Add(string key, object value);
        bool ContainsKey(string key);
        T GetValue<T>(string key);
        bool TryGetValue<T>(string key, out T value);
    }

    /// <summary>
    /// Keeps its entries in order and allows a key more than once; reads take the first.
    /// </summary>
    public class NavigationParameters : INavigationParameters
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

        public T GetValue<T>(string key) => TryGetValue(key, out T value) ? value : default;

        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var entry in _entries.Where(e => e.Key == key))
            {
                switch (entry.Value)
                {
                    case T typed:
                        value = typed;
                        return true;
                    case null:
                        value = default;
                        return true;
                    case IConvertible convertible when typeof(IConvertible).IsAssignableFrom(typeof(T)):
                        value = (T)Convert.ChangeType(convertible, typeof(T));
                        return true;
                }
            }

            value = default;
            return false;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);
        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware
    {
    }

    public interface IInitializeAsync
    {
        Task InitializeAsync(INavigationParameters parameters);
    }

    public interface IDestructible
    {
        void Destroy();
    }

    public interface INavigationResult
    {
        bool Success { get; }
        Exception Exception { get; }
    }

    public interface INavigationService
    {
        Task<INavigationResult> NavigateAsync(string name);
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters);
        Task<INavigationResult> GoBackAsync();
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters);
        Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters);
    }

    /// <summary>
    /// The pages registered for navigation, by route.
    /// </summary>
    public static class PageNavigationRegistry
    {
        internal static Container Container { get; set; }

        /// <summary>
        /// An unregistered name throws here, where Prism's registry returns null.
        /// </summary>
        public static Type GetPageType(string name) => Container.GetPageType(name);
    }

    internal class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }
        public Exception Exception { get; set; }
    }

    /// <summary>
    /// Navigates from the page it belongs to; the application's own instance (no page) navigates
    /// from the page on top of the main page.
    /// </summary>
    public class PageNavigationService : INavigationService
    {
        private static int _serviceNavigations;
        private readonly Container _container;
        private readonly Application _application;
        private readonly Page _page;

        internal PageNavigationService(Container container, Application application, Page page)
        {
            _container = container;
            _application = application;
            _page = page;
        }

        private Page Current => _page ?? TopPage(_application.MainPage);

        public Task<INavigationResult> NavigateAsync(string name) => NavigateAsync(name, null);

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters) =>
            Run($"navigate to '{name}'", () => NavigateInternalAsync(name, parameters ?? new NavigationParameters()));

        public Task<INavigationResult> GoBackAsync() => GoBackAsync(null);

        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters) =>
            Run("go back", () => GoBackInternalAsync(parameters ?? new NavigationParameters()));

        public Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters) =>
            Run("go back to root", () => GoBackToRootInternalAsync(parameters ?? new NavigationParameters()));

        private static async Task<INavigationResult> Run(string what, Func<Task> navigation)
        {
            _serviceNavigations++;
            try
            {
                await navigation();
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"Navigation failed to {what}: {ex}");
                return new NavigationResult { Exception = ex };
            }
            finally
            {
                _serviceNavigations--;
            }
        }

        /// <summary>
        /// A page popped by the system's back button gets the same hooks as one the service pops.
        /// </summary>
        private static void OnSystemPopped(object sender, NavigationEventArgs e)
        {
            if (_serviceNavigations > 0)
            {
                return;
            }

            // Prism marks these parameters with a back navigation mode; here they are empty.
            var parameters = new NavigationParameters();
            Notify(e.Page, a => a.OnNavigatedFrom(parameters));
            Destroy(e.Page);
            Notify(((NavigationPage)sender).CurrentPage, a => a.OnNavigatedTo(parameters));
        }

        /// <summary>
        /// Unlike Prism, query strings are not parsed, so a segment such as "Page?x=1" is looked up
        /// whole as a route and fails. Nothing asks the current page or view model to confirm
        /// leaving, as Prism's IConfirmNavigation does, so no navigation can be vetoed.
        /// </summary>
        private async Task NavigateInternalAsync(string name, INavigationParameters parameters)
        {
            var segments = new Queue<string>(name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
            if (name.StartsWith("/") || _application.MainPage == null)
            {
                var root = await CreatePageAsync(segments, parameters);
                var old = _application.MainPage;
                if (old != null)
                {
                    Notify(TopPage(old), a => a.OnNavigatedFrom(parameters));
                }

                _application.MainPage = root;
                Notify(root, a => a.OnNavigatedTo(parameters));
                if (old != null)
                {
                    Destroy(old);
                }

                await ContinueAsync(root, segments, parameters);
                return;
            }

            int back = 0;
            while (segments.Count > 0 && segments.Peek() == "..")
            {
                segments.Dequeue();
                back++;
            }

            var from = Current;
            var page = await CreatePageAsync(segments, parameters);
            var navigationPage = from.Parent as NavigationPage;
            if (navigationPage != null)
            {
                // Pages are pushed and popped without animation throughout, where Prism's
                // navigation methods animate by default.
                await navigationPage.PushAsync(page, false);
            }
            else
            {
                await _application.MainPage.Navigation.PushModalAsync(page, false);
            }

            Notify(from, a => a.OnNavigatedFrom(parameters));
            if (navigationPage != null)
            {
                var stack = navigationPage.Navigation.NavigationStack;
                foreach (var removed in stack.Take(stack.Count - 1).Reverse().Take(back).ToList())
                {
                    navigationPage.Navigation.RemovePage(removed);
                    Destroy(removed);
                }
            }

            Notify(page, a => a.OnNavigatedTo(parameters));
            await ContinueAsync(page, segments, parameters);
        }

        private Task ContinueAsync(Page page, Queue<string> segments, INavigationParameters parameters) =>
            segments.Count == 0 ? Task.CompletedTask : ServiceFor(TopPage(page)).NavigateInternalAsync(string.Join("/", segments), parameters);

        private async Task GoBackInternalAsync(INavigationParameters parameters)
        {
            var from = Current;
            var navigationPage = from as NavigationPage ?? from.Parent as NavigationPage;
            Page left;
            if (navigationPage != null && navigationPage.Navigation.NavigationStack.Count > 1)
            {
                left = navigationPage.CurrentPage;
                Notify(left, a => a.OnNavigatedFrom(parameters));
                await navigationPage.PopAsync(false);
            }
            else if (_application.MainPage.Navigation.ModalStack.Count > 0)
            {
                left = _application.MainPage.Navigation.ModalStack.Last();
                Notify(TopPage(left), a => a.OnNavigatedFrom(parameters));
                await _application.MainPage.Navigation.PopModalAsync(false);
            }
            else
            {
                throw new InvalidOperationException("There is no page to go back from.");
            }

            Destroy(left);
            Notify(TopPage(_application.MainPage), a => a.OnNavigatedTo(parameters));
        }

        private async Task GoBackToRootInternalAsync(INavigationParameters parameters)
        {
            var from = Current;
            var navigationPage = from as NavigationPage ?? from.Parent as NavigationPage
                ?? throw new InvalidOperationException("The page is not in a navigation page.");
            var removed = navigationPage.Navigation.NavigationStack.Skip(1).ToList();
            if (removed.Count == 0)
            {
                return;
            }

            Notify(navigationPage.CurrentPage, a => a.OnNavigatedFrom(parameters));
            await navigationPage.PopToRootAsync(false);
            removed.ForEach(Destroy);
            Notify(navigationPage.CurrentPage, a => a.OnNavigatedTo(parameters));
        }

        /// <summary>
        /// Creates the page of the next route; a navigation page takes the page of the route after
        /// it as its root. The new pages get their view models and InitializeAsync.
        /// </summary>
        private async Task<Page> CreatePageAsync(Queue<string> segments, INavigationParameters parameters)
        {
            var type = _container.GetPageType(segments.Dequeue());
            Page page;
            if (typeof(NavigationPage).IsAssignableFrom(type) && segments.Count > 0)
            {
                // Prism resolves the navigation page from the container and then pushes the next
                // page into it. Here Activator creates it through a constructor taking the root
                // page, so a NavigationPage subclass needs such a public constructor and gets no
                // injected arguments.
                page = (Page)Activator.CreateInstance(type, await CreatePageAsync(segments, parameters));
            }
            else
            {
                page = (Page)_container.Build(type, null);
            }

            AutowireViewModels(page);
            await InitializeAsync(page, parameters);
            return page;
        }

        /// <summary>
        /// Gives a page, and the pages inside a tabbed or navigation page, the view model registered
        /// with its type, built with a navigation and dialog service of that page.
        /// </summary>
        internal void AutowireViewModels(Page page)
        {
            foreach (var child in Children(page))
            {
                AutowireViewModels(child);
            }

            if (page.BindingContext == null)
            {
                page.BindingContext = CreateViewModel(page);
            }

            if (page is NavigationPage navigationPage)
            {
                navigationPage.Popped += OnSystemPopped;
            }
        }

        /// <summary>
        /// Only a view model registered with the page's type is found. Prism would also find one by
        /// naming convention, so an unregistered pair gets null here.
        /// </summary>
        internal object CreateViewModel(Page page)
        {
            var viewModelType = _container.GetViewModelType(page.GetType());
            return viewModelType == null ? null : _container.Build(viewModelType, new Dictionary<Type, object>
            {
                { typeof(INavigationService), ServiceFor(page) },
                { typeof(IPageDialogService), new PageDialogService(page) },
            });
        }

        private PageNavigationService ServiceFor(Page page) => new PageNavigationService(_container, _application, page);

        /// <summary>
        /// Only IInitializeAsync is called; Prism also calls its synchronous IInitialize, which
        /// this stub lacks.
        /// </summary>
        private static async Task InitializeAsync(Page page, INavigationParameters parameters)
        {
            foreach (var child in Children(page))
            {
                await InitializeAsync(child, parameters);
            }

            foreach (var target in new object[] { page, page.BindingContext }.OfType<IInitializeAsync>().Distinct())
            {
                await target.InitializeAsync(parameters);
            }
        }

        /// <summary>
        /// Calls the hook on the page and its view model, then on the page shown inside it.
        /// </summary>
        private static void Notify(Page page, Action<INavigatedAware> hook)
        {
            foreach (var target in new object[] { page, page.BindingContext }.OfType<INavigatedAware>().Distinct())
            {
                hook(target);
            }

            var inner = (page as NavigationPage)?.CurrentPage ?? (page as TabbedPage)?.CurrentPage;
            if (inner != null)
            {
                Notify(inner, hook);
            }
        }

        private static void Destroy(Page page)
        {
            foreach (var child in Children(page))
            {
                Destroy(child);
            }

            foreach (var target in new object[] { page, page.BindingContext }.OfType<IDestructible>().Distinct())
            {
                target.Destroy();
            }
        }

        private static IEnumerable<Page> Children(Page page) =>
            (page as TabbedPage)?.Children.ToList() ?? (page as NavigationPage)?.Navigation.NavigationStack.ToList() ?? Enumerable.Empty<Page>();

        /// <summary>
        /// The page the member sees: the top modal page, else the current page inside tabs and
        /// navigation pages.
        /// </summary>
        internal static Page TopPage(Page page)
        {
            var modal = page?.Navigation.ModalStack.LastOrDefault();
            page = modal ?? page;
            while (page is NavigationPage || page is TabbedPage)
            {
                page = (page as NavigationPage)?.CurrentPage ?? ((TabbedPage)page).CurrentPage;
            }

            return page;
        }
    }
}
