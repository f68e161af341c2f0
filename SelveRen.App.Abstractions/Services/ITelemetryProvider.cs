/*
 * A telemetry tracker that reports its Type and registers itself asynchronously through
 * RegisterService.
 */
using System.Threading.Tasks;

namespace SelveRen.App.Abstractions.Services
{
    public interface ITelemetryProvider : ITelemetryTracker
    {
        string Type { get; }
        Task RegisterService();
    }
}
