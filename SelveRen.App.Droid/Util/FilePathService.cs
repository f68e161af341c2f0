/*
 * Gives shared code the absolute path of the app's external cache directory.
 */
using Android.App;
using SelveRen.App.Abstractions.Util;

namespace SelveRen.App.Droid.Util
{
    public class FilePathService : IFilePathService
    {
        public string FilePath => Application.Context.ExternalCacheDir.AbsolutePath;
    }
}
