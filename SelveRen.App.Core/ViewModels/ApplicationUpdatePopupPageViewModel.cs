/*
 * Backs a popup that offers an app update. It receives the newest client version through
 * navigation parameters and exposes it for display. Its two commands hand off to injected
 * services: one opens the store and the other closes the application. The version string is only
 * shown; nothing here compares it with the installed version.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Abstractions.Util;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace SelveRen.App.Core.ViewModels
{
    public class ApplicationUpdatePopupPageViewModel : ViewModelBase
    {
        private readonly ICloseApplicationService _closeApplicationService;
        private readonly IOpenStoreService _openStoreService;
        private string _latestClientVersion;
        public ApplicationUpdatePopupPageViewModel(
                INavigationService navigationService,
                IPageDialogService pageDialogService,
                ICloseApplicationService closeApplicationService,
                IOpenStoreService openStoreService)
            : base(navigationService, pageDialogService)
        {
            _closeApplicationService = closeApplicationService;
            _openStoreService = openStoreService;
            // Each command wraps a private method, so the bound buttons reach the store or close
            // service without passing arguments.
            UpdateCommand = new Command(() => ExecuteUpdateCommand());
            ExitCommand = new Command(() => ExecuteExitCommand());
        }
        #region -- Public properties --
        public ICommand UpdateCommand { get; private set; }
        public ICommand ExitCommand { get; private set; }
        public string LatestClientVersion
        {
            get => _latestClientVersion;
            set => SetProperty(ref _latestClientVersion, value);
        }

        #endregion
        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            base.InitializeAsync(parameters);
            // When the caller passes no version, the key check leaves LatestClientVersion unset,
            // so it stays null.
            if (parameters.ContainsKey("latestClientVersion"))
            {
                LatestClientVersion = parameters.GetValue<string>("latestClientVersion");
            }

        }

        #region --Command execution--
        private void ExecuteExitCommand()
        {
            _closeApplicationService.CloseApplication();
        }

        private void ExecuteUpdateCommand()
        {
            _openStoreService.OpenStore();
        }
        #endregion
    }
}
