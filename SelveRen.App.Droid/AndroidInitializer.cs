/*
 * Maps Android implementations onto the app's service interfaces in Prism's container, so shared
 * code that resolves those interfaces receives the platform versions.
 */
using System.Runtime.Versioning;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;
using SelveRen.App.Abstractions.Util;
using SelveRen.App.Droid.Util;
using SelveRen.App.Abstractions.Services;

namespace SelveRen.App.Droid
{
    public class AndroidInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Register is a transient registration, so each resolution creates a new instance
            // rather than sharing one.
            containerRegistry.Register<IFileService, FileService>();
            // Named registration: resolving ITelemetryProvider with the name "Flurry" yields this
            // implementation.
            containerRegistry.Register<ITelemetryProvider, FlurryTelemetryProvider>("Flurry");
            containerRegistry.Register<IScreenshot, Screenshot>();
            containerRegistry.Register<ISettingsService, SettingsService>();
            containerRegistry.Register<IOpenStoreService, OpenStoreService>();
            containerRegistry.Register<IFilePathService, FilePathService>();
        }
    }
}
