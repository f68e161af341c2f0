/*
 * Find a Dentist page model for the regular flow. A search from the filter navigates to the
 * dentists results page, passing the built filter under the "filter" navigation key.
 */
using System.Threading.Tasks;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Abstractions;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Util;
using SelveRen.App.Models;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace SelveRen.App.Core.ViewModels
{
    public class FindDentistPageRegularFlowViewModel : FindDentistPageViewModel
    {
        public FindDentistPageRegularFlowViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IAuthenticationService authenticationService, IApiManagerService apiManagerService, IPermissions permissions, IUserContext userContext) : base(navigationService, pageDialogService, authenticationService, apiManagerService, permissions, userContext)
        {
        }

        /// <summary>
        /// IsBusy is set before navigation and cleared after it is awaited, so a second search
        /// started while navigation is in progress returns without navigating again.
        /// </summary>
        public override async Task ExecuteNavigateToDentistPageAsync(FindDentistFilter filter)
        {
            if (IsBusy)
            {
                return;
            }

            await SetIsBusy(true).ConfigureAwait(true);

            var parameters = new NavigationParameters { { "filter", filter } };

            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                await NavigationService.NavigateAsync(Routes.DentistsPageFindDentistFlow, parameters).ConfigureAwait(false);
            }).ConfigureAwait(false);

            await SetIsBusy(false).ConfigureAwait(true);
        }
    }
}
