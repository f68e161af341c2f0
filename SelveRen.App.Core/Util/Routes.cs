/*
 * Keeps the navigation route names as read-only string properties so navigation calls build their
 * URIs from one place, such as "/" + SecuredMainTabbedPage for an absolute navigation or "../" +
 * ContactUsPage for a relative one. Every value equals its property name except GeneralFaqPage.
 */
namespace SelveRen.App.Core.Util
{
    public static class Routes
    {
        public static string NavigationPage => "NavigationPage";
        public static string ExtendedLaunchScreenPage => "ExtendedLaunchScreenPage";
        /// <summary>
        /// The main tabbed page and the member account page each come in secured and non-secured
        /// routes; the office-transfer results view model navigates to the secured main tabbed
        /// page.
        /// </summary>
        public static string SecuredMainTabbedPage => "SecuredMainTabbedPage";
        public static string NonSecuredMainTabbedPage => "NonSecuredMainTabbedPage";
        public static string TermsOfUsePage => "TermsOfUsePage";
        /// <summary>
        /// The route string here is FaqPage, so anything that matches on the string must use that
        /// value rather than the property name.
        /// </summary>
        public static string GeneralFaqPage => "FaqPage";
        /// <summary>
        /// The dentist list, dentist details and find-dentist pages each have a separate route per
        /// flow, find dentist or office transfer, so the same kind of page is reached under a
        /// distinct name in each flow.
        /// </summary>
        public static string DentistsPageFindDentistFlow => "DentistsPageFindDentistFlow";
        public static string DentistsPageOfficeTransferFlow => "DentistsPageOfficeTransferFlow";
        public static string DentistDetailsPageFindDentistFlow => "DentistDetailsPageFindDentistFlow";
        public static string DentistDetailsPageOfficeTransferFlow => "DentistDetailsPageOfficeTransferFlow";
        public static string ContactUsPage => "ContactUsPage";
        public static string DentalHealthPage => "DentalHealthPage";
        public static string UtilizationPage => "UtilizationPage";
        public static string UtilizationDetailItemPage => "UtilizationDetailItemPage";
        public static string FindDentistPageRegularFlow => "FindDentistPageRegularFlow";
        public static string MyProfile => "MyProfile";
        public static string DependentsPage => "DependentsPage";
        public static string SelectDentalPlansPage => "SelectDentalPlansPage";
        public static string SelectOfficeLanguagePage => "SelectOfficeLanguagePage";
        public static string MyIDCardPage => "MyIDCardPage";
        public static string MyIDCardFullScreenPage => "MyIDCardFullScreenPage";
        public static string MoreInfoPage => "MoreInfoPage";
        public static string BenefitsPage => "BenefitsPage";
        public static string SelectFAQPage => "SelectFAQPage";
        public static string FLMedicaidEnrolleesFAQPage => "FLMedicaidEnrolleesFAQPage";
        public static string ApplicationUpdatePopupPage => "ApplicationUpdatePopupPage";
        public static string SelectCoveragePage => "SelectCoveragePage";
        public static string LoadingPage => "LoadingPage";
        public static string OfficeTransferPage => "OfficeTransferPage";
        public static string FinishOfficeTransferPage => "FinishOfficeTransferPage";
        public static string FindDentistPageOfficeTransferFlow => "FindDentistPageOfficeTransferFlow";
        public static string SecuredMyMemberAccountPage => "SecuredMyMemberAccountPage";
        public static string NonSecuredMyMemberAccountPage => "NonSecuredMyMemberAccountPage";
        public static string AssignedProvidersPage => "AssignedProvidersPage";
        public static string CompletedOfficeTransferPage => "CompletedOfficeTransferPage";
    }
}
