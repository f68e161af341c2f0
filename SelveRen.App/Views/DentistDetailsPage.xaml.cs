/*
 * Code-behind for a dentist details page that shows a map and an opening-hours popup. It tracks
 * the bound view model and listens for Location changes so it can pin and centre the map.
 * Page-level commands open a popup that shares the page's binding context, and pass office
 * transfer requests on to the view model's own command. While that popup is on the popup stack,
 * the back button closes it instead of leaving the page.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using SelveRen.App.Core.ViewModels;
using SelveRen.App.Models;
using Prism.Behaviors;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    public partial class DentistDetailsPage : ContentPage
    {
        /// <summary>
        /// Built on first use and then reused, so one popup instance serves every later request.
        /// </summary>
        private SeeAllOpeningHoursPage _seeAllOpeningHoursPage;

        public ICommand SeeAllOpeningHoursCommand { get; private set; }
        public Command<DentistDetails> NavigateToOfficeTransferCommand { get; private set; }
        private DentistDetailsPageViewModel _viewModel;

        public DentistDetailsPage()
        {
            SeeAllOpeningHoursCommand = new Command(async () => await ExecuteSeeAllOpeningHoursCommandAsync().ConfigureAwait(false));
            NavigateToOfficeTransferCommand = new Command<DentistDetails>((dentistDetails) => ExecuteNavigateToOfficeTransferCommand(dentistDetails));
            InitializeComponent();
            // The selector receives this page so its templates can reach page members.
            HandicapBadges.ItemTemplate = new HandicapBadgeTemplateSelector(this);

            // Sets the initial region: a 20 km radius around fixed coordinates, shown until the
            // view model supplies a location.
            var latitude = 34.0636581;
            var longitude = -118.3459289;
            var distance = 20.0;
            myMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                    new Position(latitude, longitude), Distance.FromKilometers(distance)));

        }


        #region Bindable Events

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Detaches the handler from a replaced view model so it no longer moves this page's
            // map.
            if (_viewModel != null && _viewModel != BindingContext)
            {
                _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }

            if (BindingContext is DentistDetailsPageViewModel viewModel)
            {
                _viewModel = viewModel;
                viewModel.PropertyChanged += ViewModel_PropertyChanged;
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Location changes redraw the map; other property changes are ignored.
            if (e.PropertyName == nameof(DentistDetailsPageViewModel.Location))
            {
                SetupMap();
            }
        }

        private void SetupMap()
        {

            // A null location leaves the current pins and region as they are.
            if (_viewModel.Location != null)
            {
                var position = new Position(_viewModel.Location.Latitude, _viewModel.Location.Longitude);


                var pin = new Pin
                {
                    Position = position,
                    Label = _viewModel.DentistDetails.OfficeName
                };


                // Clearing first keeps exactly one pin, the latest office, on the map.
                myMap.Pins.Clear();
                myMap.Pins.Add(pin);

                // Zooms in to a 1 km radius around the office.
                myMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                    position, Distance.FromKilometers(1.0)));
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // We only need to override this when we are presenting using 
            // a Popup Page which is not a standard Navigation Page.
            // In that case, we need to call the Pop Async function of the 
            // Popup Navigation Service.
            // For actual Modal Pages, this is automatically handled.
            if (_seeAllOpeningHoursPage != null &&
                PopupNavigation.Instance.PopupStack.Contains(_seeAllOpeningHoursPage))
            {
                try
                {
                    // True is returned as soon as the pop is queued, which consumes the back press
                    // before the popup has actually closed.
                    Device.BeginInvokeOnMainThread(() => PopupNavigation.Instance.PopAsync());
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return base.OnBackButtonPressed();
        }
        #endregion

        #region Command Executions

        private async Task ExecuteSeeAllOpeningHoursCommandAsync()
        {
            if (_seeAllOpeningHoursPage == null)
            {
                // The popup copies the page's BindingContext only at this point, so a binding
                // context set later does not reach the reused popup.
                _seeAllOpeningHoursPage = SeeAllOpeningHoursPage();
            }

            // The push is queued on the main thread and not awaited, so this task completes before
            // the popup appears.
            Device.BeginInvokeOnMainThread(() =>
                PopupNavigation.Instance.PushAsync(_seeAllOpeningHoursPage));
        }

        #endregion

        #region Helpers

        SeeAllOpeningHoursPage SeeAllOpeningHoursPage()
        {
            var seeAllOpeningHoursPage = new SeeAllOpeningHoursPage
            {
                BindingContext = BindingContext
            };

            return seeAllOpeningHoursPage;
        }

        /// <summary>
        /// Assumes that a view model is already bound.
        /// </summary>
        private void ExecuteNavigateToOfficeTransferCommand(DentistDetails dentistDetails)
        {
            // The parameter is passed through unchanged to the view model's command.
            _viewModel.NavigateToOfficeTransferCommand.Execute(dentistDetails);
        }
        #endregion

    }
}
