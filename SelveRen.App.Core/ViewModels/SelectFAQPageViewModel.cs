/*
 * Builds a fixed two-entry menu of FAQ destinations and navigates to whichever entry is chosen
 * through one command. Each entry is given a route, an icon name and this page's navigation
 * service, so the view model never navigates directly. The command passes the tapped entry to
 * ExecuteNavigateCommand, which wraps the entry's own InvokeAsync in the busy flag so that taps
 * made while a navigation is still running are dropped.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Services;
using SelveRen.App.Core.Util;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace SelveRen.App.Core.ViewModels {
    public class SelectFAQPageViewModel : ViewModelBase {
        private ObservableCollection<INavigationItem> _menuItems;

        public SelectFAQPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService) : base(navigationService, pageDialogService) {
            Title = "Select FAQ";

            // The command starts the navigation task without awaiting it, so overlapping taps are
            // kept apart only by the IsBusy check inside ExecuteNavigateCommand.
            NavigateCommand = new DelegateCommand<INavigationItem>((navigationItem) => ExecuteNavigateCommand(navigationItem).ConfigureAwait(false));
            _menuItems = new ObservableCollection<INavigationItem>()
            {
                new NavigationItem(
                    "FL Medicaid Enrollees", 
                    Routes.FLMedicaidEnrolleesFAQPage, 
                    "fal-user-circle", 
                    navigationService),
                new NavigationItem(
                    "All Other Members", 
                    Routes.GeneralFaqPage, 
                    "fal-file-alt", 
                    navigationService)
            };
        }
     
        public ObservableCollection<INavigationItem> MenuItems {
            get => _menuItems;
            set => SetProperty(ref _menuItems, value);
        }

        public DelegateCommand<INavigationItem> NavigateCommand { get; }

        private async Task ExecuteNavigateCommand(INavigationItem navigationItem) {
            // A second tap made before the first navigation finishes returns here and does
            // nothing.
            if (IsBusy) {
                return;
            }

            await SetIsBusy(true).ConfigureAwait(true);

            // The entry holds its own route and navigation service, so the destination is decided
            // by the entry and not by this method.
            await navigationItem.InvokeAsync().ConfigureAwait(false);

            await SetIsBusy(false).ConfigureAwait(true);
        }
    }
}
