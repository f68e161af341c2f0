using System.Diagnostics;
using SelveRen.App.Abstractions.Services;

namespace SelveRen.App.Core.Util
{
    public class CloseApplicationService : ICloseApplicationService
    {
        public void CloseApplication()
        {
            // A phone app has no main window to close, so the process itself is ended.
            Process currentProcess = Process.GetCurrentProcess();
            currentProcess.Kill();
        }
    }
}
