// Stand-in for Xamarin.Essentials: files under the phone's folder, package and version from the app's
// Android manifest, dialer, e-mail, browser and share sheet as intents the phone opened, location,
// postal code and permission answers from the phone's settings (stubs/Android/phone.json).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Host;

namespace Xamarin.Essentials
{
    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message)
        {
        }
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message) : base(message)
        {
        }
    }

    public static class FileSystem
    {
        public static string CacheDirectory => Phone.AppFolder("data", Phone.PackageName, "cache");
    }

    public static class AppInfo
    {
        public static string PackageName => Phone.PackageName;
    }

    public static class VersionTracking
    {
        public static string CurrentVersion => Phone.VersionName;

        public static string CurrentBuild => Phone.VersionCode;
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => Phone.Open($"dialer tel:{number}");
    }

    public class EmailMessage
    {
        public List<string> To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            Phone.Open($"e-mail to {string.Join(", ", message.To ?? new List<string>())}, subject \"{message.Subject}\", body \"{message.Body}\"");
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Phone.Open($"browser {uri}");
            return Task.CompletedTask;
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class Placemark
    {
        public Location Location { get; set; }
        public string PostalCode { get; set; }
    }

    public class GeolocationRequest
    {
        public TimeSpan Timeout { get; set; }
    }

    public static class Geolocation
    {
        /// <summary>
        /// The request's Timeout is ignored and the coordinates from the phone's settings come back
        /// at once; Xamarin.Essentials waits for a location fix for up to that timeout.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            if (!Phone.Settings.LocationEnabled)
            {
                throw new FeatureNotEnabledException("Location services are not enabled on the phone.");
            }

            return Task.FromResult(new Location(Phone.Settings.Latitude, Phone.Settings.Longitude));
        }
    }

    /// <summary>
    /// Reverse geocoding answers the postal code the phone's settings give for its own location.
    /// </summary>
    public static class Geocoding
    {
        public static Task<IEnumerable<Placemark>> GetPlacemarksAsync(Location location) =>
            Task.FromResult<IEnumerable<Placemark>>(new[] { new Placemark { Location = location, PostalCode = Phone.Settings.PostalCode } });
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted
    }

    public static class Permissions
    {
        public abstract class BasePermission
        {
            internal PermissionStatus Status =>
                Phone.Settings.Permissions.TryGetValue(GetType().Name, out var status) && Enum.TryParse(status, out PermissionStatus parsed) ? parsed : PermissionStatus.Unknown;
        }

        public class LocationWhenInUse : BasePermission
        {
        }

        public class StorageWrite : BasePermission
        {
        }

        /// <summary>
        /// Any status other than Granted, such as Denied, comes back as Unknown in this stub;
        /// Xamarin.Essentials reports the permission's actual status.
        /// </summary>
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(new TPermission().Status == PermissionStatus.Granted ? PermissionStatus.Granted : PermissionStatus.Unknown);

        /// <summary>
        /// The phone answers the permission prompt as its settings say.
        /// </summary>
        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(new TPermission().Status);
    }

    public class ShareFile
    {
        public ShareFile(string fullPath, string contentType)
        {
            FullPath = fullPath;
            ContentType = contentType;
        }

        public string FullPath { get; }
        public string ContentType { get; }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }
        public ShareFile File { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareFileRequest request)
        {
            Phone.Open($"share sheet {request.File.FullPath} ({request.File.ContentType})");
            return Task.CompletedTask;
        }
    }
}
