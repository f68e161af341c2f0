/*
 * Loads an embedded HTML resource through the file reader and publishes its text in the
 * DentalHealth property for the page to render. The constructor starts this load without awaiting
 * it.
 */
using SelveRen.App.Abstractions.Util;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SelveRen.App.Core.ViewModels
{
    public class DentalHealthPageViewModel : ViewModelBase
    {
        private readonly IFileReader _fileReader;
        private string _dentalHealth;

        public DentalHealthPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IFileReader fileReader)
            : base (navigationService, pageDialogService)
        {
            Title = "Dental Health";

            _fileReader = fileReader;

            Initialize();
        }

        public string DentalHealth
        {
            get => _dentalHealth;
            set => SetProperty(ref _dentalHealth, value);
        }

        private async Task Initialize()
        {
            var dentalHealth = await _fileReader.Retrieve("SelveRen.App.Core.Resources.DentalHealth.html").ConfigureAwait(false);
            // BeginInvokeOnMainThread only queues the work, so this completion source keeps
            // Initialize from finishing until the property has actually been set on the main
            // thread.
            var tcs = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(() =>
            {
                DentalHealth = dentalHealth;
                tcs.SetResult(true);
            });

            await tcs.Task.ConfigureAwait(false);
        }
    }
}
