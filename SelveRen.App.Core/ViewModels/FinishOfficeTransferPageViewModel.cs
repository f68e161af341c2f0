/*
 * Final confirmation step of the office transfer. InitializeAsync picks up the chosen office and
 * the transfer context, and the context's selected providers become AssignedProviders. Confirming
 * builds one request for the selected coverage, with one assignment per assigned provider, all
 * pointing to the same provider and office, and sends it through the API manager. The completion
 * page is then opened with the chosen office, the context and any server error, so it can show
 * either outcome.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelveRen.App.Models;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Util;
using System.Linq;
using SelveRen.App.Models.Service;
using SelveRen.App.Models.Exceptions;
using SelveRen.App.Core.Diagnostic;
using SelveRen.App.Abstractions.Configuration;

namespace SelveRen.App.Core.ViewModels
{
    public class FinishOfficeTransferPageViewModel : ViewModelBase
    {
        private readonly IUserContext _userContext;
        private readonly IConfiguration _configuration;
        private readonly IApiManagerService _apiManagerService;
        private readonly IAuthenticationService _authenticationService;
        private IEnumerable<AssignedProvider> _assignedProviders;
        private OfficeTransferProvider _officeTransferProvider;
        /// <summary>
        /// Stays null unless the request throws OfficeTransferErrorException; in that case it holds
        /// that exception's server error. A null value therefore means the request did not fail in
        /// that way.
        /// </summary>
        private OfficeTransferErrorResponse _officeTransferResponse;
        private OfficeTransferNavigationParameters _officeTransferNavigationParameters;

        public FinishOfficeTransferPageViewModel(INavigationService navigationService,
                                                 IPageDialogService pageDialogService,
                                                 IApiManagerService apiManagerService,
                                                 IConfiguration configuration,
                                                 IAuthenticationService authenticationService,
                                                 IUserContext userContext) : base(navigationService, pageDialogService)
        {
            Title = "Finish Office Transfer";
            _userContext = userContext;
            _apiManagerService = apiManagerService;
            _authenticationService = authenticationService;
            _configuration = configuration;
            // The command starts the async method and does not wait for it, so failures are
            // handled inside that method.
            ConfirmOfficeTransferCommand = new DelegateCommand(() => ExecuteConfirmOfficeTransferCommandAsync().ConfigureAwait(false));
        }

        ///<summary>
        ///Gets or sets the office transfer commad.
        ///</summary>
        public DelegateCommand ConfirmOfficeTransferCommand { get; set; }

        /// <summary>
        /// Gets or sets the assigned provider data.
        /// </summary>
        public IEnumerable<AssignedProvider> AssignedProviders
        {
            get => _assignedProviders;
            set => SetProperty(ref _assignedProviders, value);
        }

        /// <summary>
        /// Gets or sets the office transfer provider.
        /// </summary>
        public OfficeTransferProvider OfficeTransferProvider
        {
            get => _officeTransferProvider;
            set => SetProperty(ref _officeTransferProvider, value);
        }

        /// <summary>
        /// Initializes the asynchronous.
        /// </summary>
        /// <param name="parameters">The navigation parameters.</param>
        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters).ConfigureAwait(false);

            if (parameters.ContainsKey("officeTransferProvider"))
            {
                OfficeTransferProvider = parameters.GetValue<OfficeTransferProvider>("officeTransferProvider");
            }

            if (parameters.ContainsKey("officeTransferNavigationParameters"))
            {
                _officeTransferNavigationParameters = parameters.GetValue<OfficeTransferNavigationParameters>("officeTransferNavigationParameters");
                // The providers to transfer come from the context. Without the key,
                // AssignedProviders keeps its previous value.
                AssignedProviders = _officeTransferNavigationParameters.AssignedProviders;
            }
        }

        private async Task ExecuteConfirmOfficeTransferCommandAsync()
        {
            // Re-entry guard: a second tap while the request is in flight does nothing.
            if (IsBusy) return;
            try
            {
                await SetIsBusy(true).ConfigureAwait(false);
                // Coverage dates are formatted with the configured "date_format". Each assigned
                // provider becomes one assignment keyed by its MemberProviderId, so two selected
                // providers yield two assignments to the same provider and office.
                OfficeTransferRequest officeTransferRequestData = new OfficeTransferRequest()
                {
                    MemberId = _userContext.MemberId,
                    MemberCoverageId = _userContext.SelectedMemberCoverage.MemberCoverageId,
                    CoverageEffectiveDate = _userContext.SelectedMemberCoverage.EffectiveDate.ToString(_configuration.GetString("date_format")),
                    CoverageExpirationDate = _userContext.SelectedMemberCoverage.ExpirationDate.ToString(_configuration.GetString("date_format")),
                    OfficeTransferAssignments = AssignedProviders.Select(x => new OfficeTransferAssignment()
                    {
                        MemberProviderId = x.MemberProviderId,
                        ProviderId = OfficeTransferProvider.ProviderId,
                        OfficeId = OfficeTransferProvider.OfficeId
                    }).ToList()
                };

                await _apiManagerService.RequestOfficeTransferAsync(officeTransferRequestData).ConfigureAwait(false);
            }
            catch (OfficeTransferErrorException ex)
            {
                // A transfer-specific server error is logged and kept for the completion page, and
                // the flow carries on instead of stopping.
                Telemetry.TrackError(ex);
                this._officeTransferResponse = ex.ServerError;
            }
            catch (Exception e)
            {
                await HandleException(e).ConfigureAwait(false);
                return;
            }

            {
                // The completion page is reached whether the request succeeded or failed with an
                // OfficeTransferErrorException; any other failure stays on this page.
                var parameters = new NavigationParameters
        {
                    {"officeTransferResponse", this._officeTransferResponse},
                    {"officeTransferProvider", OfficeTransferProvider},
                    {"officeTransferNavigationParameters", _officeTransferNavigationParameters}
        };

                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    // Each "../" in a Prism relative route removes one page from the navigation
                    // stack. Five pages are therefore removed before the completion page is
                    // pushed.
                    await NavigationService.NavigateAsync($"../../../../../{Routes.CompletedOfficeTransferPage}", parameters).ConfigureAwait(false);
                }).ConfigureAwait(false);

                await SetIsBusy(false).ConfigureAwait(false);
            }
        }
    }
}
