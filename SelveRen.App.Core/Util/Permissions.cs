/*
 * Wraps Xamarin.Essentials permission checks for location and storage behind one generic helper.
 * The helper returns true as soon as the permission is granted and false otherwise. For a required
 * permission that is refused, it first shows an alert whose Settings button opens the app's
 * settings through the settings service.
 */
using System.Threading.Tasks;
using Prism.Services;
using SelveRen.App.Abstractions.Util;
using SelveRen.App.Core.Abstractions;
using EssentialsPermissions = Xamarin.Essentials.Permissions;
using PermissionStatus = Xamarin.Essentials.PermissionStatus;

namespace SelveRen.App.Core.Util
{
    /// <summary>
    /// Asks the phone for a permission; when a required one is refused, tells the member why and
    /// offers the app's settings.
    /// </summary>
    public class Permissions : IPermissions
    {
        private readonly ISettingsService _settingsService;

        public Permissions(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public Task<bool> RequestLocationPermissionAsync(IPageDialogService pageDialogService, string reason, bool required) =>
            RequestAsync<EssentialsPermissions.LocationWhenInUse>(pageDialogService, reason, required);

        public Task<bool> RequestStoragePermissionAsync(IPageDialogService pageDialogService, string reason, bool required) =>
            RequestAsync<EssentialsPermissions.StorageWrite>(pageDialogService, reason, required);

        private async Task<bool> RequestAsync<TPermission>(IPageDialogService pageDialogService, string reason, bool required)
            where TPermission : EssentialsPermissions.BasePermission, new()
        {
            // Because of the short-circuit, the system prompt appears only when the current status
            // is not Granted; any other status, such as Denied, still triggers a new request.
            if (await EssentialsPermissions.CheckStatusAsync<TPermission>().ConfigureAwait(false) == PermissionStatus.Granted
                || await EssentialsPermissions.RequestAsync<TPermission>().ConfigureAwait(false) == PermissionStatus.Granted)
            {
                return true;
            }

            // DisplayAlertAsync returns true for the accept button, here Settings; Cancel, or a
            // permission that is not required, falls through to false.
            if (required && await pageDialogService.DisplayAlertAsync("Permission needed", reason, "Settings", "Cancel").ConfigureAwait(false))
            {
                _settingsService.OpenSettings();
            }

            // False is returned even after settings are opened, since the change there is not
            // awaited; a later call sees the new status.
            return false;
        }
    }
}
