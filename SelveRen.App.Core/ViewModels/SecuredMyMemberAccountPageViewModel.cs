/*
 * The signed-in account tab builds a fixed menu of navigation and custom-action items and disables
 * those whose required access is missing from the selected coverage. A chosen item runs through
 * one busy-guarded command. On initialisation the page runs the update check. Each time the page
 * is shown again, it re-raises the coverage name and member number so the header follows a
 * coverage switch. One busy flag is shared by every menu item, so only one item runs at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Abstractions;
using SelveRen.App.Core.Services;
using SelveRen.App.Core.Util;
using SelveRen.App.Models;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace SelveRen.App.Core.ViewModels
{
    /// <summary>
    /// The signed-in member's account tab: who is signed in, under which coverage, and the menu of
    /// the member's own screens and account actions.
    /// </summary>
    public class SecuredMyMemberAccountPageViewModel : ViewModelBase
    {
        /// <summary>
        /// The access each menu item needs in the selected coverage's access list, by title.
        /// </summary>
        private static readonly Dictionary<string, string> RequiredAccesses = new Dictionary<string, string>
        {
            { "ID Card", "IdCard" }, { "Benefits", "Benefits" }, { "Utilization", "Utilization" },
            { "Assigned Providers", "OfficeTransfer" }, { "Billing", "Billing" },
        };

        private readonly IAuthenticationService _authenticationService;
        private readonly IApiManagerService _apiManagerService;
        private readonly IUserContext _userContext;
        private readonly IApplicationVersion _applicationVersion;

        public SecuredMyMemberAccountPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IAuthenticationService authenticationService, IApiManagerService apiManagerService, IUserContext userContext,
            IApplicationVersion applicationVersion, IPopUpNavigation popUpNavigation)
            : base(navigationService, pageDialogService)
        {
            Title = "My Account";
            _authenticationService = authenticationService;
            _apiManagerService = apiManagerService;
            _userContext = userContext;
            _applicationVersion = applicationVersion;

            // Opens the coverage list without parameters; that page reads the current selection
            // from the user context itself.
            NavigateToSelectCoveragePageCommand = new DelegateCommand(async () =>
                await NavigationService.NavigateAsync(Routes.SelectCoveragePage).ConfigureAwait(false));
            // The lambda discards the task, so the command returns at once, and
            // ExecuteNavigateCommand handles the busy state and errors itself.
            NavigateCommand = new DelegateCommand<INavigationItem>((navigationItem) => ExecuteNavigateCommand(navigationItem).ConfigureAwait(false));
            // Titles here are also the keys of RequiredAccesses, so renaming a titled item without
            // changing the dictionary removes its access check. Items whose title is not a key are
            // never disabled by this code: My Profile, Contact Us, Change Password, Disable
            // Two-Factor Authentication and Log Out.
            MenuItems = new ObservableCollection<INavigationItem>
            {
                new NavigationItem("My Profile", Routes.MyProfile, "fal-user", navigationService),
                new CustomActionNavigationItem("ID Card", "fal-id-card", () => popUpNavigation.PushAsync(Routes.MyIDCardPage)),
                new NavigationItem("Benefits", Routes.BenefitsPage, "fal-file-alt", navigationService),
                new NavigationItem("Utilization", Routes.UtilizationPage, "fal-chart-pie", navigationService),
                new NavigationItem("Assigned Providers", Routes.AssignedProvidersPage, "fal-user-md", navigationService),
                new NavigationItem("Contact Us", Routes.ContactUsPage, "fal-envelope", navigationService),
                new CustomActionNavigationItem("Billing", "fal-credit-card", () => WorkflowService.ExecuteHpsLoginAsync(_apiManagerService, PageDialogService)),
                new CustomActionNavigationItem("Change Password", "fal-key", () => _authenticationService.ChangePasswordAsync()),
                new CustomActionNavigationItem("Disable Two-Factor Authentication", "fal-shield-alt",
                    () => WorkflowService.DisableTwoFactorAuthenticationAsync(_authenticationService, PageDialogService, _userContext)),
                new CustomActionNavigationItem("Log Out", "fal-sign-out-alt", () => WorkflowService.LogoutAsync(NavigationService, _authenticationService, PageDialogService, _userContext)),
            };

            // A coverage change comes back to a new account tab, so the accesses are read once here.
            var accesses = _userContext.UserAccesses.Accesses;
            // Example: if the accesses contain only "IdCard" and "Benefits", then Utilization,
            // Assigned Providers (which needs "OfficeTransfer") and Billing are disabled. Billing
            // gets the message "Billing is not available for the selected coverage."
            foreach (var item in MenuItems.Where(i => RequiredAccesses.TryGetValue(i.Title, out var access) && !accesses.Contains(access)))
            {
                item.IsEnabled = false;
                item.ReasonMessage = $"{item.Title} is not available for the selected coverage.";
            }
        }

        public User CurrentUser => _authenticationService.CurrentUser;

        /// <summary>
        /// Read live from the user context each time it is raised; null before a coverage is
        /// selected.
        /// </summary>
        public string CurrentCoverage => _userContext.SelectedMemberCoverage?.PlanName;

        public string UserMemberNumber => _userContext.SelectedMemberCoverage?.MemberNumber;

        public ObservableCollection<INavigationItem> MenuItems { get; }

        public DelegateCommand NavigateToSelectCoveragePageCommand { get; }

        public DelegateCommand<INavigationItem> NavigateCommand { get; }

        /// <summary>
        /// Signed in, so the member token is there for the update check.
        /// </summary>
        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters).ConfigureAwait(false);
            try
            {
                // A failure in the check is handled below, so initialisation does not end with an
                // exception.
                await WorkflowService.CheckForUpdateAsync(NavigationService, _apiManagerService, _applicationVersion).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleException(e).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The coverage may have changed while the member was on another page.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            RaisePropertyChanged(nameof(CurrentCoverage));
            RaisePropertyChanged(nameof(UserMemberNumber));
        }

        private async Task ExecuteNavigateCommand(INavigationItem navigationItem)
        {
            // One flag covers every menu item, so a tap while another item is still running is
            // dropped, not queued.
            if (IsBusy)
            {
                return;
            }

            try
            {
                await SetIsBusy(true).ConfigureAwait(true);
                // The item's action, whether navigation or a custom delegate, is awaited here so
                // the busy flag spans the whole action.
                await navigationItem.InvokeAsync().ConfigureAwait(false);
                await SetIsBusy(false).ConfigureAwait(true);
            }
            catch (Exception e)
            {
                // A cancelled sign-in page (change password, two-factor) ends up here too.
                await HandleException(e).ConfigureAwait(false);
            }
        }
    }
}
