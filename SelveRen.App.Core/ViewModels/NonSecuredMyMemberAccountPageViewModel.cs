/*
 * The account tab shown before sign-in. Its single command runs the shared sign-in workflow with
 * the authentication service, API manager and user context the page was given. The busy flag is
 * held while that workflow runs.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Services;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace SelveRen.App.Core.ViewModels
{
    /// <summary>
    /// The account tab before sign-in: its one action signs the member in.
    /// </summary>
    public class NonSecuredMyMemberAccountPageViewModel : ViewModelBase
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IApiManagerService _apiManagerService;
        private readonly IUserContext _userContext;

        public NonSecuredMyMemberAccountPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IAuthenticationService authenticationService, IApiManagerService apiManagerService, IUserContext userContext)
            : base(navigationService, pageDialogService)
        {
            Title = "My Account";
            _authenticationService = authenticationService;
            _apiManagerService = apiManagerService;
            _userContext = userContext;
            // The command wraps the async method, so a tap starts the sign-in and returns at once;
            // results and errors are handled inside ExecuteMyMemberLoginCommandAsync.
            MyMemberLoginCommand = new Command(async () => await ExecuteMyMemberLoginCommandAsync().ConfigureAwait(false));
        }

        public ICommand MyMemberLoginCommand { get; }

        private async Task ExecuteMyMemberLoginCommandAsync()
        {
            // A second tap while the sign-in page is open is ignored.
            if (IsBusy)
            {
                return;
            }

            try
            {
                await SetIsBusy(true).ConfigureAwait(false);
                // This view model keeps nothing from the sign-in itself; the services are passed
                // through as they are and carry whatever state the workflow sets.
                await WorkflowService.LoginAsync(NavigationService, _authenticationService, _apiManagerService, _userContext).ConfigureAwait(false);
                await SetIsBusy(false).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Any exception from the workflow is passed to the base class handler.
                await HandleException(e).ConfigureAwait(false);
            }
        }
    }
}
