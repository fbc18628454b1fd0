// Stand-in for Xamarin.Forms' Android platform: what the head and Xamarin.Forms' startup call,
// drawing nothing; the launcher prints the pages instead.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android.AppCompat;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static readonly Rectangle Screen = new Rectangle(0, 0, 360, 640);

        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            if (IsInitialized)
                return;
            Device.PlatformServices = new PhonePlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            DependencyService.Register<ISystemResourcesProvider, PhoneSystemResources>();
            DependencyService.Register<IDeserializer, PhoneDeserializer>();
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine($"ALERT {alert.Title}: {alert.Message}");
                // Each alert is printed and answered true at once, whereas Forms on Android shows
                // a dialog and completes only when the user picks a button.
                alert.SetResult(true);
            });
            MainThread.Instance.WorkDone += ShowPages;
            IsInitialized = true;
        }

        /// <summary>Pages on screen are enabled by the platform and laid out on the phone's screen.</summary>
        internal static void ShowPages()
        {
            var mainPage = Application.Current?.MainPage;
            if (mainPage == null)
                return;
            var pages = new List<Page> { mainPage };
            pages.AddRange(mainPage.Navigation.NavigationStack);
            pages.AddRange(mainPage.Navigation.ModalStack);
            foreach (var page in pages.Where(p => p != null))
            {
                page.IsPlatformEnabled = true;
                if (page.Bounds != Screen)
                    page.Layout(Screen);
            }
        }
    }

    class PhonePlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !MainThread.Instance.IsCurrent;

        public OSAppTheme RequestedTheme => Phone.Dark ? OSAppTheme.Dark : OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => MainThread.Instance.Post(_ => action(), null);

        public Ticker CreateTicker() => new PhoneTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Large: return 22;
                default: return 17;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        /// <summary>
        /// The address is printed with an OPEN prefix instead of being sent to a browser, as Forms
        /// on Android does through a view intent.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("OPEN " + uri);

        /// <summary>
        /// Device.StartTimer throws here, whereas Forms on Android calls the callback after each
        /// interval until it returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();

        public void QuitApplication() => Process.KillProcess(Process.MyPid());

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // No native control is measured, as Forms on Android does: the size is WidthRequest
            // (at least 0) by HeightRequest, or 20 high when HeightRequest is not positive, so
            // requests of -1 and -1 give 0 by 20.
            return new SizeRequest(new Size(Math.Max(view.WidthRequest, 0), view.HeightRequest > 0 ? view.HeightRequest : 20));
        }
    }

    /// <summary>Animations end at once.</summary>
    class PhoneTicker : Ticker
    {
        public override bool SystemEnabled => false;

        protected override void EnableTimer() { }

        protected override void DisableTimer() { }
    }

    class PhoneSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Keeps Application.Properties in the phone's data folder.</summary>
    class PhoneDeserializer : IDeserializer
    {
        static string StoreFile => Path.Combine(Phone.DataDir, "PropertyStore.forms");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            if (!File.Exists(StoreFile))
                return Task.FromResult<IDictionary<string, object>>(null);
            using (var stream = File.OpenRead(StoreFile))
                return Task.FromResult((IDictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(stream));
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(Phone.DataDir);
            using (var stream = File.Create(StoreFile))
                new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(stream, new Dictionary<string, object>(properties));
            return Task.CompletedTask;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AppCompatActivity
    {
        Application application;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    SetMainPage();
            };
            SetMainPage();
            application.SendStart();
            CheckForAppLink(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            CheckForAppLink(intent);
        }

        public override void OnBackPressed()
        {
            if (application?.MainPage?.SendBackButtonPressed() != true)
                base.OnBackPressed();
        }

        void CheckForAppLink(Intent intent)
        {
            if (intent?.Action == Intent.ActionView && intent.DataString != null)
                application.SendOnAppLinkRequestReceived(new Uri(intent.DataString));
        }

        void SetMainPage()
        {
            if (application.MainPage is NavigationPage navigationPage)
            {
                var rendererType = Registrar.Registered.GetHandlerTypeForObject(navigationPage);
                var renderer = rendererType != null && typeof(NavigationPageRenderer).IsAssignableFrom(rendererType)
                    ? (NavigationPageRenderer)Activator.CreateInstance(rendererType)
                    : new NavigationPageRenderer();
                renderer.SetElement(navigationPage);
            }
            Forms.ShowPages();
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public class NavigationPageRenderer
    {
        public NavigationPage Element { get; private set; }

        public void SetElement(NavigationPage element)
        {
            Element = element;
            element.PropertyChanged += OnElementPropertyChanged;
            element.PushRequested += (sender, e) => SwitchContent(e.Page, true);
            element.PopRequested += (sender, e) => SwitchContent(e.Page, false);
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected virtual void SetupPageTransition(FragmentTransaction transaction, bool isPush)
        {
        }

        void SwitchContent(Page page, bool isPush)
        {
            var transaction = new FragmentTransaction();
            SetupPageTransition(transaction, isPush);
            var animations = transaction.CustomAnimations == null ? "none" : string.Join(",", transaction.CustomAnimations);
            // Nothing is drawn or animated: a push or pop only prints one TRANSITION line naming
            // the page, the renderer type and the recorded animation ids, then lays the pages out
            // again.
            Console.WriteLine($"TRANSITION {(isPush ? "push" : "pop")} {page.GetType().Name} by {GetType().Name}: {animations}");
            Forms.ShowPages();
        }
    }
}
