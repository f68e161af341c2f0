/*
 * Shows the selected coverage's current and future primary care providers and lets the member pick
 * which ones to move to a new office. On navigation it reads the coverage from the user context,
 * builds the provider list, decides whether transfers are allowed and turns the coverage's
 * effective rule into a readable phrase. Selecting a provider toggles its IsSelected flag, and
 * that flag drives IsAssignedProviderSelected and so whether the transfer command can run. The
 * transfer command passes the selected providers and the effective-rule phrase on to the office
 * transfer page. Other commands dial a phone number, open directions or open a dentist's details
 * page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Util;
using SelveRen.App.Models;
using SelveRen.App.Models.Service;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace SelveRen.App.Core.ViewModels
{
    public class AssignedProvidersPageViewModel : ViewModelBase
    {
        private readonly IApiManagerService _apiManagerService;
        private readonly IConfiguration _configuration;
        private readonly IUserContext _userContext;
        private readonly IContactUsService _contactUsService;
        private readonly IAuthenticationService _authenticationService;
        private readonly IGetDirectionsService _getDirectionsService;

        /// <summary>
        /// Holds the list built by MapAssignedProvidersData: at most two items, with the current
        /// provider first and then the future one.
        /// </summary>
        private IEnumerable<AssignedProvider> _assignedProvidersData;
        /// <summary>
        /// Set on each navigation. It is also the can-execute check of SelectProviderCommand, so
        /// selection is blocked when the coverage does not allow office transfers.
        /// </summary>
        private bool _canTransferOffices;
        /// <summary>
        /// Readable phrase for the coverage's PCP effective rule, handed on to the office transfer
        /// page. It stays null until OnNavigatedTo has run InitializeEffectiveGroupRule.
        /// </summary>
        private string _effectiveGroupRule;
        public ICommand SelectProviderCommand { get; }

        public ICommand CallProviderCommand { get; }
        public ICommand GetDirectionsCommand { get; }

        public ICommand NavigateToOfficeTransferCommand { get; }
        public ICommand NavigateToTheDentistDetailsPageCommand { get; }

        /// <summary>
        /// True only when the list exists and at least one provider is selected; a null list gives
        /// null &gt; 0, which is false. Since the value is computed and has no setter, its change
        /// notice is raised by hand after the list is built and after each selection toggle.
        /// </summary>
        public bool IsAssignedProviderSelected =>
            AssignedProvidersData?.Where(x => x.IsSelected).Count() > 0;

        public bool CanTransferOffices { get => _canTransferOffices; set => SetProperty(ref _canTransferOffices, value); }

        public IEnumerable<AssignedProvider> AssignedProvidersData
        {
            get => _assignedProvidersData;
            set => SetProperty(ref _assignedProvidersData, value);
        }

        public AssignedProvidersPageViewModel(INavigationService navigationService,
                                              IPageDialogService pageDialogService,
                                              IAuthenticationService authenticationService,
                                              IApiManagerService apiManagerService,
                                              IConfiguration configuration,
                                              IUserContext userContext,
                                              IContactUsService contactUsService,
                                              IGetDirectionsService getDirectionsService)
            : base(navigationService, pageDialogService)
        {
            Title = "Assigned Providers";
            _apiManagerService = apiManagerService;
            _userContext = userContext;
            _configuration = configuration;
            _contactUsService = contactUsService;
            _authenticationService = authenticationService;
            _getDirectionsService = getDirectionsService;

            // SelectProviderCommand runs only while CanTransferOffices is true. Each command
            // lambda starts its async method and drops the returned Task, so the try/catch blocks
            // inside the methods are where failures get handled.
            SelectProviderCommand = new Command<AssignedProvider>((assignedProvider) => ExecuteSelectProviderCommandAsync(assignedProvider),
                (assignedProvider) => CanTransferOffices);
            CallProviderCommand = new Command<string>((phoneNumber) => ExecuteCallProviderCommandAsync(phoneNumber));
            GetDirectionsCommand = new Command<string>((location) => ExecuteGetDirectionsCommandAsync(location));
            // Enabled only while at least one provider is selected, as reported by
            // IsAssignedProviderSelected.
            NavigateToOfficeTransferCommand = new Command(() => ExecuteNavigateToOfficeTransferCommandAsync(), () => IsAssignedProviderSelected);
            NavigateToTheDentistDetailsPageCommand = new Command<AssignedProvider>((assignedProvider) =>
                            ExecuteNavigateToTheDentistDetailsPageCommandAsync(assignedProvider));
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);
                // The coverage held in IUserContext drives all three steps below.
                // InitializeDataAsync is started without being awaited, so the following lines run
                // as soon as it first yields.
                var memberCoverage = _userContext.SelectedMemberCoverage;
                InitializeDataAsync(memberCoverage);
                this.CanTransferOffices = this.CanCoverageTransferOffices(memberCoverage);
                InitializeEffectiveGroupRule(memberCoverage);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Transfers are allowed only when the coverage exists, has a PCP required field, has an
        /// effective rule other than "None", and its current or future PCP info sets
        /// ShowOfficeTransferOptionPcpLevel. For example, rule "Today" with only the future
        /// provider flagged gives true, while rule "None" gives false whatever the flags say.
        /// </summary>
        private bool CanCoverageTransferOffices(MemberCoverage memberData)
        {
            return memberData != null && memberData.CoveragePcpOptions?.PcpRequiredField != null &&
                memberData?.CoveragePcpOptions?.PcpEffectiveRule != "None" && (memberData?.CurrentPcpInfo?.MemberPcpOptions.ShowOfficeTransferOptionPcpLevel == true ||
                memberData?.FuturePcpInfo?.MemberPcpOptions.ShowOfficeTransferOptionPcpLevel == true);
        }

        /// <summary>
        /// Maps the rule code to the phrase carried through the transfer flow. For example,
        /// "FirstFutureMonth" becomes "the 1st of the next month", and any unlisted code, including
        /// "None", becomes "None".
        /// </summary>
        private void InitializeEffectiveGroupRule(MemberCoverage memberData)
        {
            switch (memberData.CoveragePcpOptions.PcpEffectiveRule)
            {
                case "Today":
                    _effectiveGroupRule = "as of today";
                    break;
                case "FirstCurrentMonth":
                    _effectiveGroupRule = "the 1st of the current month";
                    break;
                case "FirstFutureMonth":
                    _effectiveGroupRule = "the 1st of the next month";
                    break;
                default:
                    _effectiveGroupRule = "None";
                    break;
            }
        }

        /// <summary>
        /// Builds the provider list, then raises IsAssignedProviderSelected's change notice so
        /// bound views and the transfer button reflect the new list.
        /// </summary>
        private async Task InitializeDataAsync(MemberCoverage memberData)
        {
            try
            {
                await SetIsBusy(true).ConfigureAwait(false);
                AssignedProvidersData = MapAssignedProvidersData(memberData);
                RaisePropertyChanged(nameof(IsAssignedProviderSelected));
                await SetIsBusy(false).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleException(e).ConfigureAwait(false);
            }
        }

        private async Task ExecuteNavigateToTheDentistDetailsPageCommandAsync(AssignedProvider assignedProvider)
        {
            try
            {
                // Ignores taps while another busy operation is running, so a double tap does not
                // push the page twice.
                if (IsBusy) return;

                await SetIsBusy(true).ConfigureAwait(true);
                // Navigation runs on the UI thread, and the tapped provider travels under the key
                // "assignedProvider".
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    var parameters = new NavigationParameters
                    {
            { "assignedProvider", assignedProvider }
          };

                    await NavigationService.NavigateAsync(Routes.DentistDetailsPageFindDentistFlow, parameters).ConfigureAwait(false);
                }).ConfigureAwait(false);
                await SetIsBusy(false).ConfigureAwait(true);
            }
            catch (Exception e)
            {
                await HandleException(e).ConfigureAwait(false);
            }
        }

        private async Task ExecuteNavigateToOfficeTransferCommandAsync()
        {
            try
            {
                if (IsBusy) return;

                await SetIsBusy(true).ConfigureAwait(true);
                // Copies the selected providers to a list at tap time, so later selection changes
                // do not alter what the next page receives.
                var assignedProviders = AssignedProvidersData.Where(x => x.IsSelected).ToList();

                // With nothing selected, no navigation happens and only the busy flag is reset.
                if (assignedProviders.Any())
                {
                    var navigationParameters =
                    new OfficeTransferNavigationParameters()
                    {
                        AssignedProviders = assignedProviders,
                        EffectiveGroupRule = this._effectiveGroupRule
                    };

                    var parameters = new NavigationParameters
          {
                        { "officeTransferNavigationParameters", navigationParameters }
          };

                    await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                    {
                        await NavigationService.NavigateAsync(Routes.OfficeTransferPage, parameters).ConfigureAwait(false);
                    }).ConfigureAwait(false);
                }

                await SetIsBusy(false).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleException(e).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Only FeatureNotSupportedException from the dialer becomes an alert, shown on the UI
        /// thread; any other failure ends up in the returned task.
        /// </summary>
        private async Task ExecuteCallProviderCommandAsync(string phoneNumber)
        {
            try
            {
                await _contactUsService.MakePhoneCall(phoneNumber).ConfigureAwait(false);
            }
            catch (Xamarin.Essentials.FeatureNotSupportedException)
            {
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    await PageDialogService.DisplayAlertAsync("Error",
                        "Phone Dialer is not supported on this device", "OK").ConfigureAwait(false);
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Toggles selection. A selected provider is always deselected, while an unselected one is
        /// selected only if it is enabled and its own PCP effective rule is not "None".
        /// </summary>
        private async Task ExecuteSelectProviderCommandAsync(AssignedProvider assignedProvider)
        {
            if (assignedProvider.IsSelected)
            {
                assignedProvider.IsSelected = false;
            }
            else
            {
                if (assignedProvider.IsEnabled && assignedProvider.MemberPcpOptions.PcpEffectiveRule != "None")
                {
                    assignedProvider.IsSelected = true;
                }
            }

            // Refreshes the computed flag so bindings and the transfer command see the new
            // selection.
            RaisePropertyChanged(nameof(IsAssignedProviderSelected));
        }

        private async Task ExecuteGetDirectionsCommandAsync(string officeAddress)
        {
            try
            {
                if (IsBusy) return;

                await SetIsBusy(true).ConfigureAwait(true);

                // The location lookup and the directions call both run inside the main-thread
                // callback.
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    var location = await _apiManagerService.GetLocationAsync(officeAddress).ConfigureAwait(false);
                    _getDirectionsService.GetDirections(location);
                }).ConfigureAwait(false);

                await SetIsBusy(false).ConfigureAwait(true);
            }
            catch (NotSupportedException)
            {
                // A NotSupportedException clears the busy flag first, then shows an alert saying
                // no installed app can handle the directions request.
                await SetIsBusy(false).ConfigureAwait(true);
                await PageDialogService.DisplayAlertAsync("Error",
                    "There is no installed application to handle get directions request.", "OK");
            }
        }

        /// <summary>
        /// Adds the current provider when its info has a provider name, then the future one by the
        /// same test. Each is labelled and formatted with the configured "date_format", so the
        /// result holds zero, one or two providers in that order.
        /// </summary>
        private IEnumerable<AssignedProvider> MapAssignedProvidersData(MemberCoverage memberData)
        {
            List<AssignedProvider> assignedProviders = new List<AssignedProvider>();

            if (memberData.CurrentPcpInfo.ProviderName != null)
            {
                // create current provider
                assignedProviders.Add(AssignedProvider.FromPCPInfo(memberData.CurrentPcpInfo, "Current Provider",
                    this._configuration.GetString("date_format")));
            }

            if (memberData.FuturePcpInfo.ProviderName != null)
            {
                // create future provider
                assignedProviders.Add(AssignedProvider.FromPCPInfo(memberData.FuturePcpInfo, "Future Provider",
                    this._configuration.GetString("date_format")));
            }

            return assignedProviders;
        }
    }
}
