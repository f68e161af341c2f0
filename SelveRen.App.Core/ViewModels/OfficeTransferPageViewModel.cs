/*
 * Shows the effective-date rule of an office transfer and forwards the transfer's navigation
 * parameters, unchanged, to the find-dentist page of the transfer flow. The parameters are stored
 * when the page initialises and read again each time the command runs. The command therefore sends
 * whatever InitializeAsync received.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Util;
using SelveRen.App.Models;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace SelveRen.App.Core.ViewModels
{
    /// <summary>
    /// Explains when a transfer takes effect, then goes on to find the new dentist, handing the
    /// transfer's parameters on.
    /// </summary>
    public class OfficeTransferPageViewModel : ViewModelBase
    {
        private OfficeTransferNavigationParameters _officeTransferNavigationParameters;
        private string _effectiveGroupRule;

        public OfficeTransferPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService)
            : base(navigationService, pageDialogService)
        {
            Title = "Office Transfer";
            // Navigation is marshalled to the main thread. The parameter key matches the one read
            // in InitializeAsync, so the next page receives the same object under the same name.
            NavigateToFindDentistPage = new Command(async () => await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                await NavigationService.NavigateAsync(Routes.FindDentistPageOfficeTransferFlow, new NavigationParameters
                {
                    { "officeTransferNavigationParameters", _officeTransferNavigationParameters }
                }).ConfigureAwait(false)).ConfigureAwait(false));
        }

        public ICommand NavigateToFindDentistPage { get; }

        public string EffectiveGroupRule
        {
            get => _effectiveGroupRule;
            set => SetProperty(ref _effectiveGroupRule, value);
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters).ConfigureAwait(false);
            // When the caller sent no such parameter the stored value is null, the rule text stays
            // null, and the command later forwards null.
            _officeTransferNavigationParameters = parameters.GetValue<OfficeTransferNavigationParameters>("officeTransferNavigationParameters");
            EffectiveGroupRule = _officeTransferNavigationParameters?.EffectiveGroupRule;
        }
    }
}
