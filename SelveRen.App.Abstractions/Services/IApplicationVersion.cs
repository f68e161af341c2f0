/*
 * Reports the running app's version, build number and suffix as strings.
 */
namespace SelveRen.App.Abstractions.Services
{
    public interface IApplicationVersion
    {
        string CurrentVersion { get; }
        string CurrentBuild { get; }
        string CurrentSuffix { get; }
    }
}
