/*
 * A menu entry holds a title, route and icon and, when invoked, navigates through the Prism
 * navigation service it was built with. Entries start enabled, and disabling one turns InvokeAsync
 * into a no-op. ReasonMessage is only stored here.
 */
using System.Threading.Tasks;
using SelveRen.App.Abstractions.Services;
using Prism.Navigation;

namespace SelveRen.App.Core.Services
{
    /// <summary>
    /// Navigation entry that opens a route through the given navigation service.
    /// </summary>
    public class NavigationItem : INavigationItem
    {
        private readonly INavigationService _navigationService;

        public NavigationItem(string title, string route, string icon, INavigationService navigationService)
        {
            Title = title;
            Route = route;
            Icon = icon;
            _navigationService = navigationService;
            IsEnabled = true;
        }

        public string Title { get; set; }

        public string Route { get; set; }

        public string Icon { get; set; }

        public bool IsEnabled { get; set; }

        public string ReasonMessage { get; set; }

        public async Task InvokeAsync()
        {
            // A disabled entry completes without navigating or raising an error, so any
            // explanation to the member has to come from elsewhere.
            if (IsEnabled)
            {
                await _navigationService.NavigateAsync(Route).ConfigureAwait(false);
            }
        }
    }
}
