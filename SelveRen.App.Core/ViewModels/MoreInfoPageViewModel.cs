/*
 * Builds the More tab's fixed menu of four navigation entries on top of the FAQ selection view
 * model. It formats the app's version string once, at construction.
 */
using System.Collections.ObjectModel;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Services;
using SelveRen.App.Core.Util;
using Prism.Navigation;
using Prism.Services;

namespace SelveRen.App.Core.ViewModels
{
    /// <summary>
    /// The More tab: a menu like the FAQ selection's, and the app's version.
    /// </summary>
    public class MoreInfoPageViewModel : SelectFAQPageViewModel
    {
        public MoreInfoPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IApplicationVersion applicationVersion)
            : base(navigationService, pageDialogService)
        {
            Title = "More";
            // Each entry gets this page's navigation service, so its route is navigated from this
            // page.
            MenuItems = new ObservableCollection<INavigationItem>
            {
                new NavigationItem("FAQ", Routes.SelectFAQPage, "fal-question-circle", navigationService),
                new NavigationItem("Dental Health", Routes.DentalHealthPage, "fal-tooth", navigationService),
                new NavigationItem("Terms of Use", Routes.TermsOfUsePage, "fal-file-alt", navigationService),
                new NavigationItem("Contact Us", Routes.ContactUsPage, "fal-envelope", navigationService),
            };
            // Example: version 2.1, build 45 and suffix " beta" give "Version 2.1 (45) beta"; the
            // suffix is appended with no separator, so it carries its own leading space if one is
            // wanted.
            VersionString = $"Version {applicationVersion.CurrentVersion} ({applicationVersion.CurrentBuild}){applicationVersion.CurrentSuffix}";
        }

        public string VersionString { get; }
    }
}
