/*
 * Detail page view model for the find-dentist flow. It passes all its services to
 * DentistDetailsPageViewModel, which does the loading, and it makes the office transfer command do
 * nothing.
 */
using Prism.Navigation;
using Prism.Services;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Models;
using System.Threading.Tasks;

namespace SelveRen.App.Core.ViewModels
{

    public class DentistsDetailsFindDentistFlowViewModel : DentistDetailsPageViewModel
    {
        public DentistsDetailsFindDentistFlowViewModel(INavigationService navigationService,
                                                       IPageDialogService pageDialogService,
                                                       IGetDirectionsService getDirectionsService,
                                                       IContactUsService contactUsService,
                                                       IApiService apiService,
                                                       IApiManagerService apiManagerService)

            : base(navigationService, pageDialogService, getDirectionsService, contactUsService, apiService, apiManagerService)
        {
        } 

        /// <summary>
        /// Returns an already completed task, so invoking NavigateToOfficeTransferCommand in this
        /// flow has no effect.
        /// </summary>
        public override Task ExecuteNavigateToFinishOfficeTransferCommandAsync(DentistDetails dentistDetails)
        {
            return Task.CompletedTask;
        }
    }
}
