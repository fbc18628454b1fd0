/*
 * Launcher activity shown with the splash theme; on creation it starts MainActivity and finishes
 * itself at once.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat.App;

namespace ObneDex.Droid
{
    [Activity(Label = "ObneDex", Icon = "@drawable/icon", Theme ="@style/MyTheme.Splash", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            StartActivity(typeof(MainActivity));
            // Finishing removes the splash from the back stack, so Back from MainActivity does not
            // return to it.
            Finish();
        }
    }
}
