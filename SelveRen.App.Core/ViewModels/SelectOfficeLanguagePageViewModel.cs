/*
 * Loads the office languages each time the page is navigated to, sorts them by name and shows them
 * filtered by the search text. Setting either OfficeLanguages or SearchText also raises change
 * notification for FilteredOfficeLanguages, which is recomputed on every read rather than stored.
 * Choosing a language goes back to the previous page and passes the choice under the
 * "officeLanguage" navigation parameter key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Util;
using SelveRen.App.Models;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace SelveRen.App.Core.ViewModels {
    public class SelectOfficeLanguagePageViewModel : ViewModelBase {
        /// <summary>
        /// Holds the sorted full list, and is null until GetLanguages has assigned it, so
        /// FilteredOfficeLanguages is null until then as well.
        /// </summary>
        private IEnumerable<LanguageItem> _officeLanguages;
        private ObservableCollection<LanguageItem> _filteredList;
        private LanguageItem _selectedOfficeLanguage;
        private string _searchText;
        private readonly IApiManagerService _apiManagerService;

        public SelectOfficeLanguagePageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IApiManagerService apiManagerService) : base(
            navigationService, pageDialogService) {
            Title = "Select Office Language";
            _apiManagerService = apiManagerService;
            NavigateToFindADentistPageCommand = new Command<LanguageItem>((language) => ExecuteNavigateToFindADentistPageCommand(language).ConfigureAwait(false));
        }

        public ICommand NavigateToFindADentistPageCommand { get; }

        public IEnumerable<LanguageItem> OfficeLanguages {
            get {
                return _officeLanguages;
            }
            set {
                // SetProperty returns true only when the value actually changed, so the dependent
                // filtered list is re-announced only on a real change.
                if (SetProperty(ref _officeLanguages, value)) {
                    RaisePropertyChanged(nameof(FilteredOfficeLanguages));
                }
            }
        }

        public IEnumerable<LanguageItem> FilteredOfficeLanguages
        {
            get
            {
                // The match is a case-insensitive substring test: a search for "SP" matches
                // "Spanish" because both sides are lower-cased. A null or empty search text
                // matches every name, because Contains("") is always true.
                return OfficeLanguages?.Where(l => l.Name.ToLowerInvariant().Contains(SearchText?.ToLowerInvariant() ?? ""));
            }
        }

        public LanguageItem SelectedOfficeLanguage {
            get {
                return _selectedOfficeLanguage;
            }
            set {
                SetProperty(ref _selectedOfficeLanguage, value);
            }
        }

        public string SearchText {
            get {
                return _searchText;
            }
            set {
                if (SetProperty(ref _searchText, value)) {
                    RaisePropertyChanged(nameof(FilteredOfficeLanguages));
                }
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters) {
            base.OnNavigatedTo(parameters);

            // This runs on every navigation to the page, including a return from another page, so
            // the list is reloaded each time.
            GetLanguages();
        }

        /// <summary>
        /// Because the method is async void, no caller can observe its exceptions, so all of them
        /// are caught here and passed to HandleException.
        /// </summary>
        private async void GetLanguages() {
            try {
                SetIsBusy(true);
                var languages = _apiManagerService.GetLanguages();
                SetIsBusy(false);
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(() => { 
                    // The assignment is made on the main thread because the setter raises change
                    // notifications that bound views consume. OrderBy is deferred, so the sort
                    // actually runs each time the filtered list is enumerated.
                    OfficeLanguages = languages.OrderBy(l => l.Name);
                }).ConfigureAwait(false);
            }
            catch (Exception e) {
                await HandleException(e).ConfigureAwait(false);
            }
        }
        
        private async Task ExecuteNavigateToFindADentistPageCommand(LanguageItem officeLanguage) {
            // A null item, such as a cleared selection, leaves the page where it is.
            if (officeLanguage != null) {
                var parameters = new NavigationParameters();
                parameters.Add("officeLanguage", officeLanguage);
                // GoBackAsync returns the chosen language to the page that opened this one,
                // instead of opening a new page.
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () => await NavigationService.GoBackAsync(parameters).ConfigureAwait(false));
            }
        }
    }
}
