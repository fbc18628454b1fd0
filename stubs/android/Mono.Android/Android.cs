// Stand-in for Mono.Android: only the members that the head calls, run on this machine instead of a phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    /// <summary>
    /// Here Application.Context is whichever activity is created first, whereas on Android it is
    /// the application's own context, available before any activity starts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public bool AutoVerify { get; set; }
    }

    public class Application : Context
    {
        /// <summary>The application's context, set when the first activity starts.</summary>
        public static Context Context { get; internal set; }
    }

    public class Activity : Context
    {
        public Intent Intent { get; set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnNewIntent(Intent intent) { }
        public virtual void OnBackPressed() => Finish();

        public void StartActivity(Type type) => Phone.Start(type, new Intent());
        public void Finish() => Phone.Finished(this);

        internal void PerformCreate(Intent intent)
        {
            Intent = intent;
            Application.Context ??= this;
            OnCreate(null);
        }

        internal void PerformNewIntent(Intent intent)
        {
            // This stub replaces Intent before OnNewIntent runs, whereas Android keeps returning
            // the original intent unless the activity calls SetIntent.
            Intent = intent;
            OnNewIntent(intent);
        }
    }

    /// <summary>
    /// The phone itself: its storage folder, its OS theme and the activities running on it.
    /// </summary>
    public static class Phone
    {
        public static string DataDir { get; set; } = Path.Combine(Path.GetTempPath(), "obnedex-phone");
        public static bool Dark { get; set; }
        public static readonly List<Activity> Activities = new List<Activity>();
        public static Activity Current => Activities.Count > 0 ? Activities[Activities.Count - 1] : null;

        public static void Start(Type type, Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(type);
            Activities.Add(activity);
            MainThread.Instance.Post(_ => activity.PerformCreate(intent), null);
        }

        internal static void Finished(Activity activity)
        {
            Activities.Remove(activity);
            if (Activities.Count == 0)
                MainThread.Instance.Post(_ => Process.KillProcess(Process.MyPid()), null);
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        public string PackageName => PackageManager.Manifest.Attribute("package")?.Value;
        public PackageManager PackageManager { get; } = new PackageManager();
        public Java.IO.File FilesDir => new Java.IO.File(Directory.CreateDirectory(Path.Combine(App.Phone.DataDir, "files")).FullName);
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public string Action { get; set; }
        public string DataString { get; set; }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024, SmallestScreenSize = 2048 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    [Flags]
    public enum PackageInfoFlags { None = 0 }

    public class PackageInfo
    {
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    public class PackageManager
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        /// <summary>The head's AndroidManifest.xml, installed beside the app.</summary>
        internal static XElement Manifest => XElement.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml"));

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var manifest = Manifest;
            // A package name other than the manifest's throws InvalidOperationException here,
            // whereas Android throws PackageManager.NameNotFoundException.
            if (manifest.Attribute("package")?.Value != packageName)
                throw new InvalidOperationException("NameNotFoundException: " + packageName);
            return new PackageInfo
            {
                VersionName = manifest.Attribute(android + "versionName")?.Value,
                VersionCode = int.Parse(manifest.Attribute(android + "versionCode")?.Value ?? "0")
            };
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public static class Process
    {
        public static int MyPid() => Environment.ProcessId;

        /// <summary>Ends the app at once, as Android does.</summary>
        public static void KillProcess(int pid)
        {
            // The pid is ignored: this stub prints a marker and ends its own process, whereas
            // Android kills the process with the given id.
            Console.WriteLine("APP CLOSED");
            Console.Out.Flush();
            Environment.Exit(0);
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Java.IO
{
    public class File
    {
        public File(string path) { AbsolutePath = path; }
        public string AbsolutePath { get; }
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity
    {
    }
}

namespace AndroidX.Fragment.App
{
    /// <summary>Records the animations a renderer sets for one page change.</summary>
    public class FragmentTransaction
    {
        public int[] CustomAnimations { get; private set; }

        public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit)
        {
            // Only records the four ids, which SwitchContent then prints; AndroidX instead plays
            // them when the transaction is committed.
            CustomAnimations = new[] { enter, exit, popEnter, popExit };
            return this;
        }
    }
}
