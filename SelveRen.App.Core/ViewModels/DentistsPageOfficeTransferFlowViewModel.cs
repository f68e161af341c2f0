/*
 * Dentist list page for the office transfer flow, built on DentistsPageViewModel. After the base
 * initialization it clears the find-dentist flag on itself and on its filter, and it stores the
 * transfer context handed in by navigation. Both overridden commands carry that context on.
 * Choosing a dentist goes straight to the finish office transfer page, while opening a dentist
 * goes to the transfer-flow details page, which keeps the context for its own finish step.
 */
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Abstractions;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Util;
using SelveRen.App.Models;
using SelveRen.App.Models.Service;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;

namespace SelveRen.App.Core.ViewModels
{
    public class DentistsPageOfficeTransferFlowViewModel : DentistsPageViewModel
    {
        private OfficeTransferNavigationParameters _officeTransferNavigationParameters;

        public DentistsPageOfficeTransferFlowViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IAuthenticationService authenticationService, IApiService apiService, IApiManagerService apiManagerService,
            IPermissions permissions, IContactUsService contactUsService, IUserContext userContext)
            : base(navigationService, pageDialogService, authenticationService, apiService, apiManagerService, permissions, contactUsService, userContext)
        {
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters).ConfigureAwait(false);
            // Set after base.InitializeAsync, so both flags end up false whatever the base set.
            // The filter view model gets the same flag so that both stay in transfer mode.
            this.IsFindDentistFlow = false;
            this.FilterVM.IsFindDentistFlow = false;
            // A missing key leaves the stored context null, and both commands then forward null.
            if (parameters.ContainsKey("officeTransferNavigationParameters"))
            {
                _officeTransferNavigationParameters = parameters.GetValue<OfficeTransferNavigationParameters>("officeTransferNavigationParameters");
            }
        }

        /// <summary>
        /// Executes the navigate to finish office transfer page command asynchronous.
        /// </summary>
        public async override Task ExecuteNavigateToFinishOfficeTransferPageCommandAsync(Dentist dentist)
        {
            // A null dentist or a busy page makes the call a no-op.
            if (dentist != null)
            {
                if (IsBusy)
                    return;

                await SetIsBusy(true).ConfigureAwait(true);

                // These keys match the ones FinishOfficeTransferPageViewModel reads in its
                // InitializeAsync.
                var parameters = new NavigationParameters
          {
                        { "officeTransferProvider", OfficeTransferProvider.FromDentist(dentist) },
                        { "officeTransferNavigationParameters", _officeTransferNavigationParameters }
          };

                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    await NavigationService.NavigateAsync(Routes.FinishOfficeTransferPage, parameters).ConfigureAwait(false);
                }
                ).ConfigureAwait(false);

                await SetIsBusy(false).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Executes the navigate to dentist details page command asynchronous.
        /// </summary>
        public async override Task ExecuteNavigateToDentistDetailsPageCommandAsync(Dentist dentist)
        {
            if (dentist != null)
            {
                if (IsBusy)
                    return;

                await SetIsBusy(true).ConfigureAwait(true);

                // The context rides along so that DentistDetailsOfficeTransferFlowViewModel can
                // store it and pass it to the finish page.
                var parameters = new NavigationParameters
          {
            { "dentist", dentist },
                        { "officeTransferNavigationParameters", _officeTransferNavigationParameters }
          };

                // Unlike the finish command, this navigation is not wrapped in a main-thread call.
                await NavigationService.NavigateAsync(Routes.DentistDetailsPageOfficeTransferFlow, parameters).ConfigureAwait(false);

                await SetIsBusy(false).ConfigureAwait(true);
            }
        }
    }
}
