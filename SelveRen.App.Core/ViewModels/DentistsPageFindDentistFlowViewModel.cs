/*
 * Dentist list view model for the find-dentist flow. Selecting a dentist opens the find-dentist
 * details route with the dentist passed under the "dentist" key, which the details view model's
 * InitializeAsync reads. The busy flag is used to drop repeated selections while a navigation is
 * in progress, and office transfer does nothing in this flow.
 */
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using SelveRen.App.Abstractions.Models;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Abstractions;
using SelveRen.App.Core.Models;
using SelveRen.App.Core.Util;
using SelveRen.App.Models;

namespace SelveRen.App.Core.ViewModels
{
    public class DentistsPageFindDentistFlowViewModel : DentistsPageViewModel
    {
        public DentistsPageFindDentistFlowViewModel(INavigationService navigationService,
                                                    IPageDialogService pageDialogService,
                                                    IAuthenticationService authenticationService,
                                                    IApiService apiService,
                                                    IApiManagerService apiManagerService,
                                                    IPermissions permissions,
                                                    IContactUsService contactUsService,
                                                    IUserContext userContext)

            : base(navigationService, pageDialogService, authenticationService, apiService, apiManagerService, permissions, contactUsService, userContext)
        {
        }

        public override async Task ExecuteNavigateToDentistDetailsPageCommandAsync(Dentist dentist)
        {
            // A null selection is ignored.
            if (dentist != null)
            {
                // A second selection made while a navigation is still running returns here, so
                // only one details page is pushed.
                if(IsBusy)
                {
                    return;
                }

                await SetIsBusy(true).ConfigureAwait(true);

                var parameters = new NavigationParameters
                {
                    { "dentist", dentist }
                };

                await NavigationService.NavigateAsync(Routes.DentistDetailsPageFindDentistFlow, parameters).ConfigureAwait(false);

                // Cleared only after NavigateAsync completes.
                await SetIsBusy(false).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Office transfer has no meaning in this flow, so this returns an already completed task.
        /// </summary>
        public override Task ExecuteNavigateToFinishOfficeTransferPageCommandAsync(Dentist dentist)
        {
            return Task.CompletedTask;
        }
    }
}
