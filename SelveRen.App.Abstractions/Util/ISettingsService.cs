/*
 * Opens the settings screen through a single void call.
 */
namespace SelveRen.App.Abstractions.Util
{
    public interface ISettingsService
    {
        void OpenSettings();
    }
}
