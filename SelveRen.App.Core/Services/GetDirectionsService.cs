/*
 * Opens the platform's map app with directions to a location, using a Google navigation URI on
 * Android and an Apple Maps daddr URL on iOS.
 */
using System;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Models;
using Xamarin.Forms;

namespace SelveRen.App.Core.Services
{
    public class GetDirectionsService : IGetDirectionsService
    {
        public void GetDirections(Location position)
        {
            try
            {
                // Platforms other than Android and iOS match neither branch, so the call returns
                // without doing anything.
                if (Device.RuntimePlatform == Device.Android)
                    Device.OpenUri(new Uri($"google.navigation:q={position.Latitude},{position.Longitude}"));
                else if (Device.RuntimePlatform == Device.iOS)
                    Device.OpenUri(new Uri($"http://maps.apple.com/?daddr={position.Latitude},{position.Longitude}"));
            }
            catch (Exception e)
            {
                // A failure while building or opening the URI is rethrown as
                // NotSupportedException, with the original error kept as the inner exception.
                throw new NotSupportedException("There is no application to open GetDirections", e);
            }
        }
    }
}
