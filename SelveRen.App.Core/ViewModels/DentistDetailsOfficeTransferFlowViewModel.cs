/*
 * Dentist details page used inside the office transfer flow, built on DentistDetailsPageViewModel
 * with the find-dentist flag switched off. It keeps the transfer context passed in by the previous
 * page. When the user confirms the dentist, it wraps the dentist as an OfficeTransferProvider and
 * sends it, together with the unchanged context, to the finish office transfer page.
 */
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Util;
using SelveRen.App.Models;
using SelveRen.App.Models.Exceptions;
using SelveRen.App.Models.Service;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;

namespace SelveRen.App.Core.ViewModels
{
    public class DentistDetailsOfficeTransferFlowViewModel : DentistDetailsPageViewModel
    {
        private OfficeTransferNavigationParameters _officeTransferNavigationParameters;

        public DentistDetailsOfficeTransferFlowViewModel(INavigationService navigationService,
                                                         IPageDialogService pageDialogService,
                                                         IGetDirectionsService getDirectionsService,
                                                         IContactUsService contactUsService,
                                                         IApiService apiService,
                                                         IApiManagerService apiManagerService)
            : base(navigationService, pageDialogService, getDirectionsService, contactUsService, apiService, apiManagerService)
        {
            // Set in the constructor, so the flag is already false before InitializeAsync runs.
            IsFindDentistFlow = false;
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters).ConfigureAwait(false);

            // The context is stored only when the key is present. If the key is missing, the field
            // stays null, and null is what gets forwarded later.
            if (parameters.ContainsKey("officeTransferNavigationParameters"))
            {
                _officeTransferNavigationParameters = parameters.GetValue<OfficeTransferNavigationParameters>("officeTransferNavigationParameters");
            }
        }

        /// <summary>
        /// Does nothing for a null dentist or while the page is busy. Otherwise it forwards the
        /// chosen office and the stored context under the keys FinishOfficeTransferPageViewModel
        /// reads.
        /// </summary>
        public async override Task ExecuteNavigateToFinishOfficeTransferCommandAsync(DentistDetails dentistDetails)
        {
            if (dentistDetails != null)
            {
                if (IsBusy)
                    return;

                await SetIsBusy(true).ConfigureAwait(true);

                var parameters = new NavigationParameters
          {
                    { "officeTransferProvider", OfficeTransferProvider.FromDentistDetails(dentistDetails) },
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
    }
}
