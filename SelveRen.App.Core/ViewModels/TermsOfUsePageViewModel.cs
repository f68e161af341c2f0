/*
 * Loads an embedded HTML terms-of-use resource into a bindable property and, when the terms are
 * accepted, resets navigation to the main tabbed page. Initialize reads the resource without tying
 * itself to the UI thread, posts the property assignment to the main thread, and waits for that
 * assignment to finish. The constructor starts Initialize without awaiting it, so TermsOfUse stays
 * null until the read completes.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using SelveRen.App.Abstractions.Util;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Util;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace SelveRen.App.Core.ViewModels {
    public class TermsOfUsePageViewModel : ViewModelBase {
        private readonly IFileReader _fileReader;
        private string _termsOfUse;

        public ICommand AcceptTermsAndConditionsCommand { get; set; }

        public TermsOfUsePageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IFileReader fileReader) : base(navigationService, pageDialogService) {
            Title = "Terms of Use";
            _fileReader = fileReader;
            AcceptTermsAndConditionsCommand = new Command(async () => await ExecuteAcceptTermsAndConditionsCommand().ConfigureAwait(false));
            // The constructor does not await this call, so it returns before the terms text is
            // loaded.
            Initialize();
        }

        public string TermsOfUse {
            get => _termsOfUse;
            set => SetProperty(ref _termsOfUse, value);
        }

        private async Task Initialize() {
            var termsOfUse = await _fileReader.Retrieve("SelveRen.App.Core.Resources.TermsOfUse.html").ConfigureAwait(false);
            // BeginInvokeOnMainThread returns immediately, so this completion source makes
            // Initialize finish only after the main-thread assignment has actually run.
            var tcs = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(() => {
                TermsOfUse = termsOfUse;
                tcs.SetResult(true);
            });
            await tcs.Task.ConfigureAwait(false);
        }
        
        private async Task ExecuteAcceptTermsAndConditionsCommand() {
            // The leading "/" makes Prism navigate absolutely and replace the navigation stack, so
            // the terms page is not left behind to go back to.
            await NavigationService.NavigateAsync($"/{Routes.NonSecuredMainTabbedPage}");
        }
    }
}
