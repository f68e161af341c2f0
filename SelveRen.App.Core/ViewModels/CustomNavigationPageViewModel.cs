/*
 * Wraps the navigation service so a navigation page can return to its root page and pass the given
 * parameters there.
 */
using Prism.Navigation;
using System;
using System.Threading.Tasks;

namespace SelveRen.App.Core.ViewModels
{
    public class CustomNavigationPageViewModel
    {
        private readonly INavigationService _navigationService;

        public CustomNavigationPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }
        /// <summary>
        /// Completes once the navigation service has finished returning to the root.
        /// </summary>
        public async Task GoBackToRootAsync(INavigationParameters navigationParameters)
        {
            await _navigationService.GoBackToRootAsync(navigationParameters).ConfigureAwait(false);
        }
    }
}
