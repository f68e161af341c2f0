using System.Diagnostics;
using SelveRen.App.Abstractions.Services;

namespace SelveRen.App.Core.Util
{
    public class CloseApplicationService : ICloseApplicationService
    {
        public void CloseApplication()
        {
            // CloseMainWindow only asks the process's main window to close; it does not end the
            // process.
            Process currentProcess = Process.GetCurrentProcess();
            currentProcess.CloseMainWindow();
        }
    }
}
