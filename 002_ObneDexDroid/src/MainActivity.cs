/*
 * Entry activity for Android. It initialises Xamarin.Essentials and Xamarin.Forms, then loads the
 * shared App. It is single-task and portrait-only, and it handles size, orientation and UI-mode
 * changes itself, so those don't recreate it. Its two intent filters take auto-verified HTTPS
 * links for two hosts.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace ObneDex.Droid
{
    [Activity(Label = "ObneDex", Icon = "@drawable/icon", Theme = "@style/MainTheme", LaunchMode = LaunchMode.SingleTask, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = "https", DataHost = "pilot-earnings.example", AutoVerify = true)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = "https", DataHost = "software-vendor.example", AutoVerify = true)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Essentials must be initialised with this activity before App uses SecureStorage.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }
    }
}
