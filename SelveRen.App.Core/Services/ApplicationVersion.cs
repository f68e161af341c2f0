/*
 * Exposes the app version and build reported by Xamarin.Essentials version tracking, plus a suffix
 * read once from the version_suffix setting at construction.
 */
using System.Text;
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Abstractions.Services;
using Xamarin.Essentials;

namespace SelveRen.App.Core.Services
{
    public class ApplicationVersion : IApplicationVersion
    {
        private readonly string _currentSuffix;

        public ApplicationVersion(IConfiguration configuration)
        {
            _currentSuffix = configuration.GetString("version_suffix");
        }

        public string CurrentVersion => VersionTracking.CurrentVersion;

        public string CurrentBuild => VersionTracking.CurrentBuild;

        public string CurrentSuffix => _currentSuffix;
    }
}
