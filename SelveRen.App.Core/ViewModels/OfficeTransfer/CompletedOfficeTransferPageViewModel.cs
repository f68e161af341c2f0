/*
 * Shows the result of an office transfer request. On navigation it reads an optional error
 * response, the transfer parameters and the chosen provider. An unawaited load then marks the
 * assigned providers as transferred or not, shows an alert and may refresh the selected member
 * coverage. A response naming one provider flags only that provider for review; a response with
 * just an error message fails all of them; no response means every provider succeeded. Load errors
 * are logged and send the user to the secured main tabbed page, which the command also opens.
 */
using Xamarin.Forms;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Input;
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Abstractions.Util;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Services;
using SelveRen.App.Core.Util;
using SelveRen.App.Models;
using SelveRen.App.Models.Service;
using System.Collections.Generic;

namespace SelveRen.App.Core.ViewModels.OfficeTransfer
{
    public class CompletedOfficeTransferPageViewModel : ViewModelBase
    {
        #region Fields
        private readonly IUserContext _userContext;
        private readonly IConfiguration _configuration;
        private readonly ICache _cacheService;
        private readonly IApiManagerService _apiManagerService;
        private readonly IAuthenticationService _authenticationService;
        private IEnumerable<AssignedProvider> _assignedProviders;
        /// <summary>
        /// Stays null when no response parameter arrives, which the loader reads as full success.
        /// </summary>
        private OfficeTransferErrorResponse _officeTransferErrorResponse;
        private OfficeTransferProvider _officeTransferProvider;
        /// <summary>
        /// Source of the assigned providers and of the effective-date text shown in the success
        /// alert.
        /// </summary>
        private OfficeTransferNavigationParameters _officeTransferNavigationParameters;
        private string _effectiveGroupRule;
        #endregion

        #region Constructors
        public CompletedOfficeTransferPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IApiManagerService apiManagerService,
            IConfiguration configuration,
            IAuthenticationService authenticationService,
            IUserContext userContext,
            ICache cacheService)
            : base(navigationService, pageDialogService)
        {
            Title = "Office Transfer Results";
            _userContext = userContext;
            _apiManagerService = apiManagerService;
            _authenticationService = authenticationService;
            _configuration = configuration;
            _cacheService = cacheService;
            // The lambda starts the async navigation and returns at once; Command does not await
            // it.
            NavigateToSecuredMainTabbedPageCommand = new Command(() => ExecuteNavigateToSecuredMainTabbedPageCommandAsync().ConfigureAwait(false));
        }
        #endregion

        #region Properties
        public ICommand NavigateToSecuredMainTabbedPageCommand { get; set; }
        public IEnumerable<AssignedProvider> AssignedProviders {
            get => _assignedProviders;
            set =>  SetProperty(ref _assignedProviders, value);
        }
        public OfficeTransferProvider OfficeTransferProvider {
            get => _officeTransferProvider;
            set =>  SetProperty(ref _officeTransferProvider, value);
        }
        public string EffectiveGroupRule {
            get => _effectiveGroupRule;
            set =>  SetProperty(ref _effectiveGroupRule, value);
        }
        #endregion

        #region Methods
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Skips the whole setup while busy, so a repeat navigation during a load changes
            // nothing.
            if (IsBusy) { return; }

            SetIsBusy(true);

            base.OnNavigatedTo(parameters);

            // All three parameters are optional; a missing one leaves the field from any earlier
            // navigation as it was.
            if (parameters.ContainsKey("officeTransferResponse"))
            {
                _officeTransferErrorResponse = parameters.GetValue<OfficeTransferErrorResponse>("officeTransferResponse");
            }

            if (parameters.ContainsKey("officeTransferNavigationParameters"))
            {
                _officeTransferNavigationParameters = parameters.GetValue<OfficeTransferNavigationParameters>("officeTransferNavigationParameters");
                AssignedProviders = _officeTransferNavigationParameters.AssignedProviders;
                EffectiveGroupRule = _officeTransferNavigationParameters.EffectiveGroupRule;
            }

            if (parameters.ContainsKey("officeTransferProvider"))
            {
                OfficeTransferProvider = parameters.GetValue<OfficeTransferProvider>("officeTransferProvider");
            }

            // Busy is cleared before the loader runs, which sets it again itself. The call is not
            // awaited, so data loading and its alerts continue after this method returns.
            SetIsBusy(false);
            this.InitializeDataAsync();
        }

        private async Task InitializeDataAsync()
        {
            try
            {
                if (IsBusy) { return; }
                await SetIsBusy(true);

                // The response id is turned into text with ToString and compared to each
                // provider's id. With no response the comparison is against null. Example: a
                // response id of 42 matches the provider whose MemberProviderId is "42". If
                // AssignedProviders is null, FirstOrDefault throws and the catch below handles it.
                var unsuccessfulTransferProvider = AssignedProviders.FirstOrDefault(x => x.MemberProviderId == _officeTransferErrorResponse?.MemberProviderId.ToString());
                // Checking the id, not just the match, keeps a provider with a null id (matched
                // when there is no response) out of this branch.
                if(unsuccessfulTransferProvider?.MemberProviderId != null)
                {
                    // Only this provider is marked failed; the other providers keep their previous
                    // flags.
                    unsuccessfulTransferProvider.IsTransferSuccessful = false;
                    
                    // Coverage is refreshed before the warning only when more than one provider
                    // was assigned.
                    if(_officeTransferNavigationParameters.AssignedProviders.Count() > 1)
                    {
                        await WorkflowService.UpdateSelectedMemberCoverageAsync(_authenticationService, _apiManagerService, _userContext, _cacheService, PageDialogService, _userContext.SelectedMemberCoverage).ConfigureAwait(false);
                    }

                    await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                    {
                        // DisplayAlertAsync returns true for the OK button and false for Contact
                        // Us.
                        var closeButtonSelected = await PageDialogService.DisplayAlertAsync("Warning", $"Your transfer request for { unsuccessfulTransferProvider.ProviderName } requires further review before it can be processed. Please contact us to complete your request.", "OK", "Contact Us");

                        if(!closeButtonSelected)
                        {
                            // The '../' prefix removes this results page before opening the
                            // contact page.
                            await NavigationService.NavigateAsync("../" + Routes.ContactUsPage).ConfigureAwait(false);
                        }
                    }).ConfigureAwait(false);
                }
                else if (!string.IsNullOrEmpty(_officeTransferErrorResponse?.ErrorMessage))
                {
                    foreach (var assignedProvider in AssignedProviders)
                    {
                        assignedProvider.IsTransferSuccessful = false;
                    }

                    await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                    {
                        await PageDialogService.DisplayAlertAsync("Error", "Some error occured. Please try again later.", "OK");
                    }).ConfigureAwait(false);
                }
                else if (_officeTransferErrorResponse == null)
                {
                    foreach (var assignedProvider in AssignedProviders)
                    {
                        assignedProvider.IsTransferSuccessful = true;
                    }

                    await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                    {
                        // EffectiveGroupRule appears as empty text if the parameters carried none.
                        await PageDialogService.DisplayAlertAsync("Success", $"Your office transfer request has been received and will be effective { EffectiveGroupRule  }. Please allow up to 48 hours for transfers to be completed.", "OK").ConfigureAwait(false);
                    }).ConfigureAwait(false);
                    
                    // In this branch coverage is refreshed after the alert call, while the review
                    // branch refreshes before its warning.
                    await WorkflowService.UpdateSelectedMemberCoverageAsync(_authenticationService, _apiManagerService, _userContext, _cacheService, PageDialogService, _userContext.SelectedMemberCoverage).ConfigureAwait(false);
                }

                // Skipped when an exception is thrown; HandleException clears busy instead.
                await SetIsBusy(false);
            }
            catch (Exception e)
            {
                await HandleException(e).ConfigureAwait(false);
                // The leading '/' makes this an absolute navigation that replaces the whole page
                // stack.
                await NavigationService.NavigateAsync("/" + Routes.SecuredMainTabbedPage).ConfigureAwait(false);
            }
        }

        async Task ExecuteNavigateToSecuredMainTabbedPageCommandAsync()
        {
            // Ignores taps while a load or an earlier navigation is running.
            if (IsBusy) { return; }

            await SetIsBusy(true);
            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                await NavigationService.NavigateAsync("/" + Routes.SecuredMainTabbedPage).ConfigureAwait(false);
            }).ConfigureAwait(false);

            // Busy is cleared only after the navigation call completes.
            await SetIsBusy(false);
        }
        #endregion
    }
}
