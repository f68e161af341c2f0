/*
 * Opens the system app-details settings screen for this app, found through a package URI built
 * from the current activity's package name.
 */
using Android.Content;
using SelveRen.App.Abstractions.Util;
using Plugin.CurrentActivity;

namespace SelveRen.App.Droid.Util
{
    public class SettingsService : ISettingsService
    {
        public void OpenSettings()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            var intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings);
            intent.SetData(Android.Net.Uri.FromParts("package", activity.PackageName, null));
            activity.StartActivity(intent);
        }
    }
}
