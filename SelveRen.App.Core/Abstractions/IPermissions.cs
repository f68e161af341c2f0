/*
 * Declares asynchronous location and storage permission requests, each given a dialog service, a
 * reason text and a required flag, returning a bool.
 */
using Prism.Services;
using System.Threading.Tasks;

namespace SelveRen.App.Core.Abstractions
{
    public interface IPermissions
    {
        Task<bool> RequestLocationPermissionAsync(IPageDialogService pageDialogService, string reason, bool required);
        Task<bool> RequestStoragePermissionAsync(IPageDialogService pageDialogService, string reason, bool required);
    }
}
