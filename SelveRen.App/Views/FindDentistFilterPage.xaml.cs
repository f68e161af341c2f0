/*
 * Popup page for dentist filters that offers a command to pop itself and hand off to the bound
 * view model's plan-picking command, and re-lays out the filter's segmented control whenever the
 * popup starts appearing.
 */
using System.Windows.Input;

using SelveRen.App.Core.ViewModels;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FindDentistFilterPage : PopupPage
    {
        public FindDentistFilterPage()
        {
            PickDentalPlanCommand = new Command(() =>
            {
                // Does nothing unless the binding context is a DentistsPageViewModel whose plan
                // command exists and can execute.
                if (BindingContext is DentistsPageViewModel viewModel
                    && viewModel.FilterVM.PickPlanCommand is ICommand command
                    && command.CanExecute(null))
                {
                    // The pop is not awaited, so the plan command runs while the popup may still
                    // be closing.
                    _ = PopupNavigation.PopAsync(false);

                    command.Execute(null);
                }
            });

            // The command is assigned first because the property raises no change notification, so
            // bindings set up here must already see it.
            InitializeComponent();
        }

        protected override void OnAppearingAnimationBegin()
        {
            base.OnAppearingAnimationBegin();

            FindDentistFilter.ForceSegmentedControlLayout();
        }

        public ICommand PickDentalPlanCommand { get; }
    }
}
