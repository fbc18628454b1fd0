/*
 * Lets shared code end the app on Android by killing the app's own process, registered for
 * DependencyService lookup.
 */
using Android.App;
using Android.OS;
using ObneDex.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(ObneDex.Droid.DependencyServices.AndroidMethods))]

namespace ObneDex.Droid.DependencyServices
{
    class AndroidMethods : IAndroidMethods
    {
        public void CloseApp()
        {
            Process.KillProcess(Process.MyPid());
        }
    }
}
