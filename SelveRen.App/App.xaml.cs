/*
 * Sets up the Prism application for the whole app: it fills the dependency container, builds the
 * settings store and routes every lifecycle event. Prism runs RegisterTypes before OnInitialized.
 * So AppLifecycles and the registered services exist by the time OnInitialized hands the container
 * to AppContainer, loads the XAML and opens the launch screen. Configuration is assembled in
 * layers: shared entries, then development entries, then per-platform client ids. Each start also
 * passes the start event to lifecycle listeners and then clears a cached benefits document and one
 * cache folder.
 */
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Core.Util;
using SelveRen.App.Services;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Abstractions;
using SelveRen.App.Core.Diagnostic.Providers;
using SelveRen.App.Abstractions.RestClient;
using SelveRen.App.Core.RestClient;
using SelveRen.App.Core.Services;
using SelveRen.App.Core.ViewModels;
using SelveRen.App.Core.ViewModels.OfficeTransfer;
using SelveRen.App.Views;
using SelveRen.App.Views.Controls;
using SelveRen.App.Views.OfficeTransfer;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using SelveRen.App.Core.Diagnostic;
using SelveRen.App.Abstractions.Util;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace SelveRen.App
{
    public partial class App : PrismApplication, IGlobalNavigationService
    {
        /// <summary>
        /// Passes a null platform initializer.
        /// </summary>
        public App() : this(null) { }

        /// <summary>
        /// The initializer goes straight to PrismApplication, which lets a platform project add its
        /// own registrations. The parameterless constructor above passes null, so no platform
        /// registrations are added.
        /// </summary>
        public App(IPlatformInitializer initializer)
            : base(initializer) { }
        
        /// <summary>
        /// Hides the base property only to make it public. Because RegisterTypes registers this
        /// instance as IGlobalNavigationService, code that resolves that interface reaches this
        /// same application-level navigation service.
        /// </summary>
        public new INavigationService NavigationService => base.NavigationService;

        /// <summary>
        /// Stays null until RegisterTypes runs, which is why the lifecycle overrides below use the
        /// null-conditional call.
        /// </summary>
        public AppLifecycles AppLifecycles { get; private set; }

        protected override async void OnInitialized()
        {
            // Set before XAML load and navigation so that code going through AppContainer can
            // resolve services.
            SelveRen.App.Core.Application.AppContainer.Container = Container;
            TelemetryHelper.RegisterTelemetryProviders();
            // Loads the App.xaml resources before the first page is created, so pages opened by
            // the navigation below can use application-level resources.
            InitializeComponent();

            // Opens the route mapped to ExtendedLaunchScreenPage in RegisterTypes. A route name
            // without a registration would make this navigation fail.
            await NavigationService.NavigateAsync(Routes.ExtendedLaunchScreenPage);
        }

        /// <summary>
        /// RegisterInstance and RegisterSingleton give one shared object per interface. Plain
        /// Register gives a new object on each resolve. RegisterForNavigation ties a route string
        /// to a page type and, where given, a view model type.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // The object kept in the property and the one registered are the same instance.
            // Listeners that resolve IAppLifecycles therefore receive the events raised by
            // OnStart, OnResume and OnSleep.
            AppLifecycles = new AppLifecycles();
            containerRegistry.RegisterInstance<IAppLifecycles>(AppLifecycles);
            // CreateConfiguration runs once here. Its result is registered under its declared
            // return type, Abstractions.Configuration.IConfiguration, and every consumer shares
            // that one built configuration.
            containerRegistry.RegisterInstance(CreateConfiguration());
            // Registers the running App itself, so the container hands out this object rather than
            // a new one.
            containerRegistry.RegisterInstance<IGlobalNavigationService>(this);
            containerRegistry.RegisterSingleton<ICache, InMemoryCache>();
            containerRegistry.RegisterSingleton<IUserContext, UserContext>();
            containerRegistry.RegisterSingleton<IAuthenticationService, AuthenticationService>();
            containerRegistry.RegisterSingleton<IRestClientFactory, RestClientFactory>();
            containerRegistry.RegisterSingleton<IPublicAuthenticator, PublicAuthenticator>();
            containerRegistry.RegisterSingleton<IApiService, ApiService>();
            containerRegistry.RegisterSingleton<IApiManagerService, ApiManagerService>();
            containerRegistry.Register<IGoogleApiService, GoogleApiService>();
            containerRegistry.Register<IContactUsService, ContactUsService>();
            containerRegistry.Register<IGetDirectionsService, GetDirectionsService>();
            containerRegistry.Register<IFileReader, FileReader>();
            containerRegistry.Register<ICloseApplicationService, CloseApplicationService>();
            containerRegistry.Register<IApplicationVersion, ApplicationVersion>();
            containerRegistry.Register<IPermissions, Core.Util.Permissions>();
            containerRegistry.Register<IShareDocumentService, ShareDocumentService>();
            containerRegistry.Register<IPopUpNavigation, PopUpNavigation>();
            // Registered under a name instead of as the default mapping, so it is found through
            // that name rather than through a plain resolve of ITelemetryProvider.
            containerRegistry.Register<ITelemetryProvider, AppCenterTelemetryProvider>("AppCenter");

            // Each route below is a Routes constant. Navigating to that string creates the paired
            // page and view model, so a route must be registered here before any NavigateAsync
            // call uses it.
            containerRegistry.RegisterForNavigation<CustomNavigationPage, CustomNavigationPageViewModel>(Routes.NavigationPage);
            containerRegistry.RegisterForNavigation<ExtendedLaunchScreenPage, ExtendedLaunchScreenPageViewModel>(Routes.ExtendedLaunchScreenPage);
            containerRegistry.RegisterForNavigation<NonSecuredMainTabbedPage>(Routes.NonSecuredMainTabbedPage);
            containerRegistry.RegisterForNavigation<SecuredMainTabbedPage>(Routes.SecuredMainTabbedPage);
            containerRegistry.RegisterForNavigation<NonSecuredMyMemberAccountPage, NonSecuredMyMemberAccountPageViewModel>(Routes.NonSecuredMyMemberAccountPage);
            containerRegistry.RegisterForNavigation<SecuredMyMemberAccountPage, SecuredMyMemberAccountPageViewModel>(Routes.SecuredMyMemberAccountPage);
            // The dentist search pages have two registrations each: a regular flow and an
            // office-transfer flow. Each pair has its own page type, view model and route, so the
            // two flows do not share view model state through these registrations.
            containerRegistry.RegisterForNavigation<FindDentistPage, FindDentistPageRegularFlowViewModel>(Routes.FindDentistPageRegularFlow);
            containerRegistry.RegisterForNavigation<FindDentistPageOfficeTransferFlow, FindDentistPageOfficeTransferFlowViewModel>(Routes.FindDentistPageOfficeTransferFlow);
            containerRegistry.RegisterForNavigation<DentistsPage, DentistsPageFindDentistFlowViewModel>(Routes.DentistsPageFindDentistFlow);
            containerRegistry.RegisterForNavigation<DentistsPageOfficeTransferFlow, DentistsPageOfficeTransferFlowViewModel>(Routes.DentistsPageOfficeTransferFlow);
            containerRegistry.RegisterForNavigation<DentistDetailsPage, DentistsDetailsFindDentistFlowViewModel>(Routes.DentistDetailsPageFindDentistFlow);
            containerRegistry.RegisterForNavigation<DentistDetailsPageOfficeTransferFlow, DentistDetailsOfficeTransferFlowViewModel>(Routes.DentistDetailsPageOfficeTransferFlow);
            containerRegistry.RegisterForNavigation<MoreInfoPage, MoreInfoPageViewModel>(Routes.MoreInfoPage);
            containerRegistry.RegisterForNavigation<TermsOfUsePage, TermsOfUsePageViewModel>(Routes.TermsOfUsePage);
            containerRegistry.RegisterForNavigation<GeneralFaqPage, GeneralFaqPageViewModel>(Routes.GeneralFaqPage);
            containerRegistry.RegisterForNavigation<FLMedicaidEnrolleesFAQPage, FLMedicaidEnrolleesFAQPageViewModel>(Routes.FLMedicaidEnrolleesFAQPage);
            containerRegistry.RegisterForNavigation<SelectFAQPage, SelectFAQPageViewModel>(Routes.SelectFAQPage);
            containerRegistry.RegisterForNavigation<ContactUsPage, ContactUsPageViewModel>(Routes.ContactUsPage);
            containerRegistry.RegisterForNavigation<DentalHealth, DentalHealthPageViewModel>(Routes.DentalHealthPage);
            containerRegistry.RegisterForNavigation<UtilizationPage, UtilizationPageViewModel>(Routes.UtilizationPage);
            containerRegistry.RegisterForNavigation<UtilizationDetailItemPage, UtilizationDetailItemPageViewModel>(Routes.UtilizationDetailItemPage);
            containerRegistry.RegisterForNavigation<MyProfile, MyProfileViewModel>(Routes.MyProfile);
            containerRegistry.RegisterForNavigation<BenefitsPage, BenefitsPageViewModel>(Routes.BenefitsPage);
            containerRegistry.RegisterForNavigation<SelectDentalPlanPage, SelectDentalPlanPageViewModel>(Routes.SelectDentalPlansPage);
            containerRegistry.RegisterForNavigation<SelectOfficeLanguagePage, SelectOfficeLanguagePageViewModel>(Routes.SelectOfficeLanguagePage);
            containerRegistry.RegisterForNavigation<SelectCoveragePage, SelectCoveragePageViewModel>(Routes.SelectCoveragePage);
            containerRegistry.RegisterForNavigation<LoadingPage>(Routes.LoadingPage);
            containerRegistry.RegisterForNavigation<ApplicationUpdatePopupPage, ApplicationUpdatePopupPageViewModel>(Routes.ApplicationUpdatePopupPage);
            containerRegistry.RegisterForNavigation<MyIDCardPage, MyIDCardPageViewModel>(Routes.MyIDCardPage);
            containerRegistry.RegisterForNavigation<MyIDCardFullPage, MyIDCardFullPageViewModel>(Routes.MyIDCardFullScreenPage);
            containerRegistry.RegisterForNavigation<OfficeTransferPage, OfficeTransferPageViewModel>(Routes.OfficeTransferPage);
            containerRegistry.RegisterForNavigation<FinishOfficeTransferPage, FinishOfficeTransferPageViewModel>(Routes.FinishOfficeTransferPage);
            containerRegistry.RegisterForNavigation<AssignedProvidersPage, AssignedProvidersPageViewModel>(Routes.AssignedProvidersPage);
            containerRegistry.RegisterForNavigation<CompletedOfficeTransferPage, CompletedOfficeTransferPageViewModel>(Routes.CompletedOfficeTransferPage);
        }

        /// <summary>
        /// Virtual, so a subclass can supply a different configuration. The default collects the
        /// entries from AddConfiguration into a ConfigurationBuilder and returns what Build
        /// produces.
        /// </summary>
        public virtual Abstractions.Configuration.IConfiguration CreateConfiguration()
        {
            ConfigurationBuilder builder = new ConfigurationBuilder();

            AddConfiguration(builder);
            return builder.Build();
        }

        /// <summary>
        /// Entries are added in a fixed order: the shared dictionary, then the development
        /// dictionary, then the platform-specific keys. Keys that appear in only one layer come
        /// through unchanged whatever the order.
        /// </summary>
        protected virtual void AddConfiguration(IConfigurationBuilder configurationBuilder)
        {
            // Every value is stored as a string. The date pattern and the two-minute timeout must
            // therefore be parsed by whatever reads them. The maps key is picked at run time: iOS
            // gets the iOS key, and every other platform gets the Android one.
            Dictionary<string, string> configuration = new Dictionary<string, string>
            {
                {"date_format", "MM/dd/yyyy"},
                {"inactivity_timeout_minutes", "2"},

                //Flurry
                {"flurry.android", "<FLURRY_ANDROID_API_KEY>"},
                {"flurry.ios", "<FLURRY_IOS_API_KEY>"},


                {"googlemapsapi_key", Device.RuntimePlatform == Device.iOS ? "<GOOGLE_MAPS_IOS_API_KEY>" : "<GOOGLE_MAPS_ANDROID_API_KEY>"}
            };
            // Points the member API authority, the sign-in authority and the maps base URL at
            // localhost:7443, with the sign-in policy names and scopes that go with them. The
            // shared username and password entries feed the client used without a signed-in user.
            Dictionary<string, string> developmentConfiguration = new Dictionary<string, string>
            {
                {"version_suffix", " (Dev)"},
                {"memberapi_authority", "localhost:7443"},
                {"b2c_authority", "localhost:7443"},
                {"googlemapsapi_url", "https://localhost:7443/maps/api/"},
                {"appcenter.ios", "<APPCENTER_IOS_APP_SECRET>" },
                {"appcenter.android", "<APPCENTER_ANDROID_APP_SECRET>" },
                {"b2c_tenant_name", "membertenant.example" },

                {"b2c_policy_signin_signup_name", "B2C_1A_signup_signin" },
                {"b2c_policy_forgot_password_name", "B2C_1A_PasswordReset" },

                {"B2C_1A_MFA", "B2C_1A_MFA_Opt_Out" },

                {"b2c_memberapi_scopes", "https://membertenant.example/memberportalapi/memberapi.write https://membertenant.example/memberportalapi/memberapi.read https://membertenant.example/memberportalapi/memberapi.publicread" },
                {"b2c_public_auth_url", "https://localhost:7443/membertenant.example/oauth2/v2.0/token?p=b2c_1_ropc_auth" },
                {"b2c_public_scopes", "https://membertenant.example/memberportalapi/memberapi.publicread openid offline_access" },
                // For access to the API when using the un-authenticated client
                {"b2c_public_shared_username", "mobile_app_user" },
                {"b2c_public_shared_password", "<B2C_PUBLIC_SHARED_PASSWORD>" },

                {"flurry.android", "<FLURRY_ANDROID_DEV_API_KEY>"},
                {"flurry.ios", "<FLURRY_IOS_DEV_API_KEY>"}
            };

            configurationBuilder.Add(configuration);
            // Both dictionaries set flurry.android and flurry.ios. Which value is kept depends on
            // how the builder handles repeated keys.
            configurationBuilder.Add(developmentConfiguration);

            // Platforms other than iOS and Android get no client ids and no return URL.
            if (Device.RuntimePlatform == Device.iOS)
            {
                // Each platform gets its own client id, public client id and return URL. The
                // return URL uses a custom msal scheme ending in ://auth, which the sign-in flow
                // is sent back to.
                configurationBuilder.Add("b2c_client_id", "<B2C_IOS_CLIENT_ID>");
                configurationBuilder.Add("b2c_public_client_id", "<B2C_IOS_PUBLIC_CLIENT_ID>");
                configurationBuilder.Add("b2c_return_url", "msal<B2C_IOS_REDIRECT_ID>://auth");
                
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                configurationBuilder.Add("b2c_client_id", "<B2C_ANDROID_CLIENT_ID>");
                configurationBuilder.Add("b2c_public_client_id", "<B2C_ANDROID_PUBLIC_CLIENT_ID>");
                configurationBuilder.Add("b2c_return_url", "msal<B2C_ANDROID_REDIRECT_ID>://auth");
            }
        }

        /// <summary>
        /// Prism's own resume handling runs first, and only then are listeners told through
        /// AppLifecycles.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            // Nothing is raised while AppLifecycles is null.
            AppLifecycles?.RaiseOnResume(this, new EventArgs());
        }
        
        protected override void OnSleep()
        {
            // Listeners are told before the base sleep handling, the reverse of the order in
            // resume and start.
            AppLifecycles?.RaiseOnSleep(this, new EventArgs());
            base.OnSleep();
            
        }

        /// <summary>
        /// Order on start: Prism's start handling, then the listeners, then the cache cleanup, all
        /// on the same call before OnStart returns.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            AppLifecycles?.RaiseOnStart(this, new EventArgs());
            
            DeleteFile();
        }

        /// <summary>
        /// Removes cached copies of benefitDocument.pdf and one named cache folder at each start.
        /// One try covers every step, so a failure in the Android step also skips the cache
        /// cleanup. Errors are only tracked and never rethrown, so start goes on.
        /// </summary>
        private void DeleteFile()
        {
            try
            {
                // On Android the document is also stored in the IFilePathService directory.
                if (Device.RuntimePlatform == Device.Android)
                {
                    // The service is resolved on each start. If it can't be resolved, or its path
                    // does not exist, the exception is caught below and the rest of the cleanup is
                    // skipped.
                    string filePathDirectory = Container.Resolve<IFilePathService>().FilePath;
                    var fileDirectory = new System.IO.DirectoryInfo(filePathDirectory);
                    // Exact, case-sensitive name match. With no match, file stays null and nothing
                    // is deleted.
                    var file = fileDirectory.GetFiles().FirstOrDefault(f => f.Name == "benefitDocument.pdf");
                    file?.Delete();
                }

                // Xamarin.Essentials supplies the app's private cache directory, which is checked
                // on every platform, Android included.
                string cacheDirectory = FileSystem.CacheDirectory;
                var cacheDirInfo = new System.IO.DirectoryInfo(cacheDirectory);

                var cachedFile = cacheDirInfo.GetFiles().FirstOrDefault(f => f.Name == "benefitDocument.pdf");
                cachedFile?.Delete();

                // Only a direct child folder with exactly this name is matched. Folders nested
                // deeper are not searched.
                var cachedDirectory = cacheDirInfo.GetDirectories().FirstOrDefault(d => d.Name == "2203693cc04e0be7f4f024d5f9499e13");
                // Recursive, so the folder's contents are removed too.
                cachedDirectory?.Delete(true);
            }
            catch (Exception ex)
            {
                Telemetry.TrackError(ex);
            }
        }
    }
}
