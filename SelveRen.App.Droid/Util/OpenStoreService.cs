/*
 * Opens this app's Google Play listing, whose address is the store link prefix followed by the
 * app's package name.
 */
using System;
using SelveRen.App.Abstractions.Util;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace SelveRen.App.Droid.Util
{
    public class OpenStoreService : IOpenStoreService
    {
        private readonly string _playStoreAddress = "https://play.google.com/store/apps/details?id=";

        /// <summary>
        /// The package name serves as the store id.
        /// </summary>
        public string StoreName => AppInfo.PackageName;

        public string UriString => $"{_playStoreAddress}{ StoreName }";

        public void OpenStore()
        {
            Device.OpenUri(new Uri(UriString));
        }
    }
}
