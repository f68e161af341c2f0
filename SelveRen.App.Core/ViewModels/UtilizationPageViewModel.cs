/*
 * Backs a tabbed utilization page by owning a member view model and a dependents view model and
 * forwarding initialization to both. TabViewSelectedIndex holds the selected tab and starts at 0.
 */
using System;
using System.Threading.Tasks;
using SelveRen.App.Abstractions.Services;
using Prism.Navigation;
using Prism.Services;

namespace SelveRen.App.Core.ViewModels
{
    public class UtilizationPageViewModel : ViewModelBase
    {
        private readonly IApiManagerService _apiManagerService;
        private DependentsPageViewModel _dependentsPageViewModel;
        private MemberPageViewModel _memberPageViewModel;

        private int _tabViewSelectedIndex = 0;

        public UtilizationPageViewModel(INavigationService navigationService, IPageDialogService pageDialog, IApiManagerService apiManagerService) : base(navigationService, pageDialog)
        {
            Title = "Utilization";
            _apiManagerService = apiManagerService;

            // Both children are created here with new and share this view model's navigation,
            // dialog and API services.
            DependentsPageViewModel = new DependentsPageViewModel(navigationService, pageDialog, _apiManagerService);
            MemberPageViewModel = new MemberPageViewModel(navigationService, pageDialog, _apiManagerService);
        }

        public int TabViewSelectedIndex
        {
            get { return _tabViewSelectedIndex; }
            set { SetProperty(ref _tabViewSelectedIndex, value); }
        }

        public DependentsPageViewModel DependentsPageViewModel
        {
            get { return _dependentsPageViewModel; }
            set { SetProperty(ref _dependentsPageViewModel, value); }
        }

        public MemberPageViewModel MemberPageViewModel
        {
            get { return _memberPageViewModel; }
            set { SetProperty(ref _memberPageViewModel, value); }
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters).ConfigureAwait(false);
            // Member data loads first and dependents only after it completes. An exception from
            // the member load skips the dependents load and propagates to the caller.
            await MemberPageViewModel.InitializeAsync(parameters).ConfigureAwait(false);
            await DependentsPageViewModel.InitializeAsync(parameters).ConfigureAwait(false);
        }
    }
}
