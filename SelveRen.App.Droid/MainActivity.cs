/*
 * Android launcher activity. It initialises the current-activity plugin and Xamarin.Forms, gives
 * the authentication service a UI parent bound to this activity, and only then loads the shared
 * app with the Android initializer.
 */
using Android.App;
using Android.OS;
using Microsoft.Identity.Client;
using Plugin.CurrentActivity;
using SelveRen.App.Core.Services;
using Xamarin.Forms.Platform.Android;

namespace SelveRen.App.Droid
{
    [Activity(MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            // Set statically before LoadApplication, so interactive sign-in already has an
            // activity to attach to when the app starts.
            AuthenticationService.UiParent = new UIParent(this);
            LoadApplication(new App(new AndroidInitializer()));
        }
    }
}
