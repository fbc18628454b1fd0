/*
 * Reads the app's package info once at construction and returns its version name and version code
 * as strings through the IAppVersionAndBuild dependency service.
 */
using Android.App;
using ObneDex.Interfaces;
using Android.Content;
using Android.Content.PM;

[assembly: Xamarin.Forms.Dependency(typeof(ObneDex.Droid.DependencyServices.VersionAndBuild_Android))]

namespace ObneDex.Droid.DependencyServices
{
    public class VersionAndBuild_Android : IAppVersionAndBuild
    {
        readonly PackageInfo _appInfo;

        public VersionAndBuild_Android()
        {
            Context context = Application.Context;
            // Flag 0 requests package info with no extra sections; only the version fields are
            // read later.
            _appInfo = context.PackageManager.GetPackageInfo(context.PackageName, 0);
        }

        public string GetVersionNumber()
        {
            return _appInfo.VersionName;
        }

        public string GetBuildNumber()
        {
            return _appInfo.VersionCode.ToString();
        }
    }
}
