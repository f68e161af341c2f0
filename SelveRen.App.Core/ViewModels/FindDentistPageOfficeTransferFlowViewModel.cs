/*
 * Search page at the start of the dentist choice in the office transfer flow, built on
 * FindDentistPageViewModel. It turns off the filter's find-dentist flag and keeps the transfer
 * context it was given. Running a search opens the transfer-flow dentist list with the filter and
 * the same context, so the context passes unchanged from page to page until the finish page.
 */
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Abstractions;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Util;
using SelveRen.App.Models;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;

namespace SelveRen.App.Core.ViewModels
{
    public class FindDentistPageOfficeTransferFlowViewModel : FindDentistPageViewModel
    {
        private OfficeTransferNavigationParameters _officeTransferNavigationParameters;

        public FindDentistPageOfficeTransferFlowViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IAuthenticationService authenticationService,
                                                        IApiManagerService apiManagerService, IPermissions permissions, IUserContext userContext)
            : base(navigationService, pageDialogService, authenticationService, apiManagerService, permissions, userContext)
        {
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters).ConfigureAwait(false);

            // Only the filter's flag is changed here. It is set after the base initialization, so
            // the base value is overwritten.
            FilterVM.IsFindDentistFlow = false;
            if (parameters.ContainsKey("officeTransferNavigationParameters"))
            {
                _officeTransferNavigationParameters = parameters.GetValue<OfficeTransferNavigationParameters>("officeTransferNavigationParameters");
            }
        }

        /// <summary>
        /// Executes the navigate to dentist page asynchronous.
        /// </summary>
        public async override Task ExecuteNavigateToDentistPageAsync(FindDentistFilter filter)
        {

            // Returns at once while busy, so repeated taps open only one list page.
            if (IsBusy)
                return;


            await SetIsBusy(true).ConfigureAwait(true);

            // The filter is forwarded as given. DentistsPageOfficeTransferFlowViewModel picks up
            // the context under the same key.
            var parameters = new NavigationParameters
            {
                { "filter", filter },
                { "officeTransferNavigationParameters", _officeTransferNavigationParameters }
            };

            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                await NavigationService.NavigateAsync(Routes.DentistsPageOfficeTransferFlow, parameters).ConfigureAwait(false);
            }
            ).ConfigureAwait(false);

            await SetIsBusy(false).ConfigureAwait(true);
        }
    }
}
