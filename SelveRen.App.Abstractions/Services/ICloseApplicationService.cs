/*
 * A single call that closes the running application.
 */
namespace SelveRen.App.Abstractions.Services
{
    public interface ICloseApplicationService
    {
        void CloseApplication();
    }
}
