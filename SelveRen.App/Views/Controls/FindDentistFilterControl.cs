/*
 * Builds the find-a-dentist form in code and binds every row to the view model set through the
 * ViewModel property, which becomes the content's BindingContext. When the location text changes,
 * the view model's predictor is asked for suggestions, which are shown as tappable labels. Picking
 * one resolves it and writes the address back, while a flag keeps that write from fetching new
 * predictions. The picker rows open a popup over a list taken from the view model, and the two
 * segment buttons reflect AcceptingNewPatients in bold text through AcceptingNewPatientsConverter.
 */
using System.Collections.Generic;
using SelveRen.App.Converters;
using SelveRen.App.Core.ViewModels;
using SelveRen.App.Models;
using SelveRen.App.Models.Service.GoogleMaps;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace SelveRen.App.Views.Controls
{
    /// <summary>
    /// The find-a-dentist form over a FindDentistFilterViewModel: plan, location with suggestions
    /// or the phone's location, distance, specialist type, office language, accepting new patients,
    /// name, office, NPI and licence, then search.
    /// </summary>
    public class FindDentistFilterControl : ContentView
    {
        /// <summary>
        /// Every change of ViewModel goes through OnViewModelChanged, which rebinds the whole form
        /// and restyles the segments.
        /// </summary>
        public static readonly BindableProperty ViewModelProperty =
            BindableProperty.Create(nameof(ViewModel), typeof(FindDentistFilterViewModel), typeof(FindDentistFilterControl),
                propertyChanged: (b, o, n) => ((FindDentistFilterControl)b).OnViewModelChanged((FindDentistFilterViewModel)n));

        /// <summary>
        /// The segment buttons are fields so that ForceSegmentedControlLayout can restyle them
        /// after construction.
        /// </summary>
        private readonly SegmentedButton _acceptingNewPatients = new SegmentedButton { Text = "Accepting new patients" };
        private readonly SegmentedButton _allPatients = new SegmentedButton { Text = "All dentists" };
        /// <summary>
        /// Holds the current location suggestions; it is cleared and refilled on each prediction
        /// result.
        /// </summary>
        private readonly StackLayout _suggestions = new StackLayout();
        /// <summary>
        /// True only while a chosen suggestion is written back, so the Text change that write
        /// causes does not start a new prediction and reopen the list.
        /// </summary>
        private bool _choosingSuggestion;

        public FindDentistFilterControl()
        {
            var location = new ValidatableEntry { Placeholder = "Address, city or zip code", Icon = "fal-map-marker-alt" };
            BindValidatable(location, "Location");
            // The handler sees every property change of the entry, so the name check limits it to
            // Text; nothing is predicted before a ViewModel is set.
            location.PropertyChanged += async (s, e) =>
            {
                if (e.PropertyName == nameof(ValidatableEntry.Text) && !_choosingSuggestion && ViewModel != null)
                {
                    ShowSuggestions(await ViewModel.LocationPredictor.PredictAsync(location.Text));
                }
            };

            var plan = new StackLayout();
            plan.SetBinding(IsVisibleProperty, nameof(FindDentistFilterViewModel.IsBenefitPlanVisible));
            // The plan row shows "Select a plan" when DentalPlan or its Value is null.
            plan.Children.Add(Row("Dental Plan", "DentalPlan.Value.Name", "Select a plan", nameof(FindDentistFilterViewModel.PickPlanCommand)));
            var planErrors = new Label { FontSize = 12 };
            planErrors.SetDynamicResource(Label.TextColorProperty, "ErrorColor");
            // Shows the plan's errors one per line; a null list leaves the label empty.
            planErrors.SetBinding(Label.TextProperty, new Binding("DentalPlan.Errors", converter: new JoinConverter()));
            plan.Children.Add(planErrors);

            var pcpInfo = new Label();
            pcpInfo.SetBinding(Label.TextProperty, nameof(FindDentistFilterViewModel.PCPInfo));
            pcpInfo.SetBinding(IsVisibleProperty, nameof(FindDentistFilterViewModel.IsPCPInfoVisible));
            // Tapping the assigned-dentist text runs the view model's navigation command.
            pcpInfo.GestureRecognizers.Add(Tap(nameof(FindDentistFilterViewModel.NavigateToAssignedProvidersPageCommand)));

            var useMyLocation = new Button { Text = "Use my location" };
            useMyLocation.SetBinding(Button.CommandProperty, nameof(FindDentistFilterViewModel.UseCurrentLocationCommand));
            var locating = new ActivityIndicator { IsRunning = true };
            // The indicator always spins; only its visibility follows IsCurrentLocationBusy.
            locating.SetBinding(IsVisibleProperty, nameof(FindDentistFilterViewModel.IsCurrentLocationBusy));

            var specialistNote = new Label { Text = "A specialist visit may need a referral from your primary dentist." };
            specialistNote.SetBinding(IsVisibleProperty, nameof(FindDentistFilterViewModel.IsSpecialistVerbiageVisible));

            var clearLanguage = new Button { Text = "Clear language" };
            clearLanguage.SetBinding(Button.CommandProperty, nameof(FindDentistFilterViewModel.ClearLanguageCommand));
            clearLanguage.SetBinding(IsVisibleProperty, nameof(FindDentistFilterViewModel.ClearLanguageExecution));

            // Segment indexes match AcceptingNewPatientsConverter: 0 is accepting new patients and
            // 1 is all dentists.
            _acceptingNewPatients.GestureRecognizers.Add(SegmentTap(0));
            _allPatients.GestureRecognizers.Add(SegmentTap(1));
            var segments = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { _acceptingNewPatients, _allPatients } };

            var search = new AdvancedButton { Text = "Search" };
            search.SetBinding(Button.CommandProperty, nameof(FindDentistFilterViewModel.InternalSearchCommand));

            // The children are listed in on-screen order, top to bottom; _suggestions sits right
            // under the location entry so the suggestions appear below it.
            Content = new StackLayout
            {
                Padding = new Thickness(16),
                Children =
                {
                    plan,
                    pcpInfo,
                    location,
                    _suggestions,
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { useMyLocation, locating } },
                    Picker("Distance", nameof(FindDentistFilterViewModel.Distance), () => ViewModel.DistanceList, item => ViewModel.Distance = item),
                    Picker("Specialist Type", nameof(FindDentistFilterViewModel.SpecialistType), () => ViewModel.SpecialistTypes, item => ViewModel.SpecialistType = item),
                    specialistNote,
                    Row("Office Language", "OfficeLanguage.Name", "Any language", nameof(FindDentistFilterViewModel.PickOfficeLanguageCommand)),
                    clearLanguage,
                    segments,
                    Entry("Dentist last name", nameof(FindDentistFilterViewModel.DentistLastName)),
                    Entry("Office name", nameof(FindDentistFilterViewModel.OfficeName)),
                    Entry("NPI", nameof(FindDentistFilterViewModel.NPI)),
                    Entry("License", nameof(FindDentistFilterViewModel.License)),
                    search
                }
            };
        }

        public FindDentistFilterViewModel ViewModel
        {
            get => (FindDentistFilterViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        /// <summary>
        /// Marks the selected segment of "accepting new patients".
        /// </summary>
        public void ForceSegmentedControlLayout()
        {
            // A null ViewModel counts as accepting new patients, so segment 0 is bold by default.
            // Example: AcceptingNewPatients false converts to 1, which makes "All dentists" bold.
            var segment = (int)Converter.Convert(ViewModel?.AcceptingNewPatients ?? true, typeof(int), null, null);
            _acceptingNewPatients.FontAttributes = segment == 0 ? FontAttributes.Bold : FontAttributes.None;
            _allPatients.FontAttributes = segment == 1 ? FontAttributes.Bold : FontAttributes.None;
        }

        /// <summary>
        /// Static, so it is ready before any instance calls ForceSegmentedControlLayout from its
        /// constructor path.
        /// </summary>
        private static readonly AcceptingNewPatientsConverter Converter = new AcceptingNewPatientsConverter();

        private void OnViewModelChanged(FindDentistFilterViewModel viewModel)
        {
            // The content gets the view model directly, so its bindings resolve against it and not
            // against this control's own BindingContext.
            Content.BindingContext = viewModel;
            if (viewModel != null)
            {
                // Restyles the segments whenever AcceptingNewPatients changes on the view model,
                // whether a tap or other code changed it.
                viewModel.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(FindDentistFilterViewModel.AcceptingNewPatients))
                    {
                        ForceSegmentedControlLayout();
                    }
                };
            }

            // This also runs when the view model is cleared, falling back to the default segment.
            ForceSegmentedControlLayout();
        }

        private TapGestureRecognizer SegmentTap(int segment)
        {
            var tap = new TapGestureRecognizer();
            // Goes through ConvertBack, so segment 0 sets true and segment 1 sets false; the
            // PropertyChanged handler then restyles the segments. A ViewModel must be set.
            tap.Tapped += (s, e) => ViewModel.AcceptingNewPatients = (bool)Converter.ConvertBack(segment, typeof(bool), null, null);
            return tap;
        }

        private void ShowSuggestions(IEnumerable<Prediction> predictions)
        {
            // Old suggestions are removed first, so each result replaces the list instead of
            // adding to it.
            _suggestions.Children.Clear();
            foreach (var prediction in predictions)
            {
                var suggestion = new Label { Text = prediction.Description };
                var tap = new TapGestureRecognizer();
                tap.Tapped += async (s, e) =>
                {
                    // The list is cleared before the resolve is awaited, so the suggestions are
                    // gone while it runs.
                    _suggestions.Children.Clear();
                    var placemark = await ViewModel.LocationPredictor.ResolveAsync(prediction);
                    _choosingSuggestion = true;
                    // Falls back to the prediction's description when the resolved placemark or
                    // its address is null.
                    ViewModel.Location.Value = placemark?.FormatedAddress ?? prediction.Description;
                    _choosingSuggestion = false;
                };
                suggestion.GestureRecognizers.Add(tap);
                _suggestions.Children.Add(suggestion);
            }
        }

        private static void BindValidatable(ValidatableEntry entry, string path)
        {
            // Example: the path "Location" binds Text to Location.Value and Errors to
            // Location.Errors.
            entry.SetBinding(ValidatableView.TextProperty, path + ".Value");
            entry.SetBinding(ValidatableView.ErrorsProperty, path + ".Errors");
            entry.SetBinding(ValidatableView.IsDirtyProperty, path + ".IsDirty");
            entry.SetBinding(ValidatableView.IsValidProperty, path + ".IsValid");
        }

        private static View Row(string title, string valuePath, string empty, string commandPath)
        {
            var value = new Label();
            // TargetNullValue covers a null at the end of the path, and FallbackValue covers a
            // path that cannot resolve, such as a null parent object.
            value.SetBinding(Label.TextProperty, new Binding(valuePath) { TargetNullValue = empty, FallbackValue = empty });
            var row = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { new Label { Text = title + ":" }, value } };
            // A null command path leaves the row without a tap of its own, so Picker can attach
            // its own.
            if (commandPath != null)
            {
                row.GestureRecognizers.Add(Tap(commandPath));
            }

            return row;
        }

        /// <summary>
        /// A row showing the choice at valuePath that opens a picker popup over the items.
        /// </summary>
        private static View Picker(string title, string valuePath, System.Func<IEnumerable<PickerPopupItem>> items, System.Action<PickerPopupItem> choose)
        {
            // Shows the chosen item's DisplayValue, or "Any" when nothing is chosen.
            var row = Row(title, valuePath + ".DisplayValue", "Any", null);
            var tap = new TapGestureRecognizer();
            tap.Tapped += async (s, e) =>
            {
                // The items are read through the delegate at tap time, so the popup shows the view
                // model's current list; a ViewModel must be set.
                var popup = new PickerPopup { Title = title, Data = items() };
                popup.Command = new Command<PickerPopupItem>(async (item) =>
                {
                    // The choice is applied before the popup closes, so the row beneath is already
                    // updated when it reappears.
                    choose(item);
                    await PopupNavigation.Instance.PopAsync();
                });
                // The popup instance is pushed directly on the popup stack, since it is built here
                // and not looked up by route.
                await PopupNavigation.Instance.PushAsync(popup);
            };
            row.GestureRecognizers.Add(tap);
            return row;
        }

        private static View Entry(string placeholder, string path)
        {
            var entry = new Entry { Placeholder = placeholder };
            // Two-way, so typed text flows back into the view model property.
            entry.SetBinding(Xamarin.Forms.Entry.TextProperty, path, BindingMode.TwoWay);
            return entry;
        }

        private static TapGestureRecognizer Tap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            // The command is bound by path, so it resolves against the BindingContext set in
            // OnViewModelChanged.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }

        /// <summary>
        /// Joins error strings with line breaks, so two errors show on two lines; any value that is
        /// not a string sequence gives null.
        /// </summary>
        private class JoinConverter : IValueConverter
        {
            public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
                value is IEnumerable<string> errors ? string.Join("\n", errors) : null;

            public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
                throw new System.NotSupportedException();
        }
    }
}
