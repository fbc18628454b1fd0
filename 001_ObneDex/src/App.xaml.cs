/*
 * Builds the app's start-up state. The constructor registers AuthenticationHelper, starts the
 * theme fetch, and picks the first page from the login flags kept in
 * Application.Current.Properties, sending any failure to the login page. The theme fetch swaps the
 * merged resource dictionaries for colours from a service, chosen by the OS light or dark theme. A
 * stored access token is reloaded from SecureStorage when the in-memory one is empty. App links to
 * the accepted hosts either open the change-password page for a logged-in user or hand the link to
 * the browser.
 */
using ObneDex.Controls;
using ObneDex.Views;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using ObneDex.Constants;
using System.Collections.Generic;
using ObneDex.Helper;
using ObneDex.ServiceDeserializer;
using Xamarin.Forms.Xaml;

namespace ObneDex
{
    public partial class App : Application
    {
        public App(string page = null)
        {
            try
            {
                InitializeComponent();

                DependencyService.Register<AuthenticationHelper>();

                // SetTheme is async void and is not awaited, so the constructor picks the start
                // page while the colour fetch is still running; the colours are applied whenever
                // the service answers.
                SetTheme();

                // A missing key and a stored false both mean there is no logged-in user, and both
                // lead to the login page.
                if (!Application.Current.Properties.ContainsKey("isLoggedIn")) {
                    MainPage = new TransitionNavigationPage(new NewLoginPage());
                }
                else if (Convert.ToBoolean(Application.Current.Properties["isLoggedIn"]) == false)
                {
                    MainPage = new TransitionNavigationPage(new NewLoginPage());
                }
                else
                {
                    string pilotid = Convert.ToString(Application.Current.Properties["pilotId"]);
                    // The same isAdmin entry is used twice: as text it fills the month-list URL
                    // next to the pilot id, and converted to bool it chooses the start page below.
                    string userType = Convert.ToString(Application.Current.Properties["isAdmin"]);
                    string pilotAPIUrl = string.Format(ServiceConstants.PilotMonthList, pilotid, userType);
                    bool isPilotAdmin = Convert.ToBoolean(Application.Current.Properties["isAdmin"]);
                    if(string.IsNullOrEmpty(AuthorizationConstants.AccessToken)){
                        GetAccessToken();
                    }

                    // Any non-empty page argument, whatever its value, opens the change-password
                    // page instead of the usual start page.
                    if (string.IsNullOrEmpty(page))
                    {
                        if (isPilotAdmin == true)
                        {
                            MainPage = new TransitionNavigationPage(new SelectPilot());
                        }
                        else
                        {
                            MainPage = new TransitionNavigationPage(new SelectMonth(pilotAPIUrl));
                        }
                    }
                    else
                    {
                        MainPage = new TransitionNavigationPage(new ChangePassword(false));
                    }
                }
            }
            catch (Exception ex)
            {
                // A stored login that can't be restored, or a start page that fails, leads to login.
                MainPage = new TransitionNavigationPage(new NewLoginPage());
            }
        }
        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }

        //Get Access Token if App is killed after closing from taskbar
        private async void GetAccessToken()
        {
            // The three values are awaited in turn; a missing entry comes back null, which
            // Convert.ToInt32 turns into 0 and Convert.ToDateTime turns into DateTime.MinValue.
            AuthorizationConstants.AccessToken = await SecureStorage.GetAsync("AccessToken");
            AuthorizationConstants.ExpiresIn = Convert.ToInt32(await SecureStorage.GetAsync("expires_in"));
            AuthorizationConstants.IssueDate = Convert.ToDateTime(await SecureStorage.GetAsync("issuedate"));
        }

        private async void SetTheme()
        {
            OSAppTheme osLightAppTheme = Application.Current.RequestedTheme;

            var mergedDictionaries = Application.Current.Resources.MergedDictionaries;

            if (mergedDictionaries != null)
            {
                try
                {
                    // Fetched before the clear, so that a failed fetch leaves the dictionaries as
                    // they were; then only the service-supplied colours stay merged.
                    var themeResources = await GetThemeResources(osLightAppTheme);
                    mergedDictionaries.Clear();
                    mergedDictionaries.Add(themeResources);
                }
                catch (Exception)
                {
                    // Without the service the colours stay as they were; the pages' own calls
                    // then show the error.
                }
            }
        }

        private async System.Threading.Tasks.Task<ResourceDictionary> GetThemeResources(OSAppTheme theme)
        {
            ResourceDictionary dynamicResurce = new ResourceDictionary();
            // A null list or a colour key listed twice makes this method throw, from the foreach
            // or from ResourceDictionary.Add; SetTheme catches that and keeps the old
            // dictionaries.
            List<ThemeColor> themeColors = await ServiceHelper.CallServiceWithoutToken<List<ThemeColor>>(ServiceConstants.GetDeviceModeColorMappings);

            foreach (var themeColor in themeColors)
            {
                // Only Dark picks the dark colours; Light and Unspecified both get the light ones.
                if (theme is OSAppTheme.Dark)
                {
                    dynamicResurce.Add(themeColor.colorKey, themeColor.darkModeColor);
                }
                else
                {
                    dynamicResurce.Add(themeColor.colorKey, themeColor.lightModeColor);
                }
            }

            return dynamicResurce;
        }

        protected override void OnAppLinkRequestReceived(Uri uri)
        {
            if (uri.Host.EndsWith("pilot-earnings.example", StringComparison.OrdinalIgnoreCase) || uri.Host.EndsWith("software-vendor.example", StringComparison.OrdinalIgnoreCase))
            {
                // Only single-segment paths are handled: for the path /changepassword, Segments is
                // ["/", "changepassword"], length 2. Deeper paths and links to other hosts are
                // ignored.
                if (uri.Segments != null && uri.Segments.Length == 2)
                {
                    // Removing slashes lets a trailing slash match too, so "changepassword/"
                    // becomes "changepassword".
                    var parameter = uri.Segments[1].Replace("/", "");

                    if (parameter == "changepassword")
                    {
                        if (!Application.Current.Properties.ContainsKey("isLoggedIn"))
                        {
                            MainPage = new TransitionNavigationPage(new NewLoginPage());
                        }
                        else if (Convert.ToBoolean(Application.Current.Properties["isLoggedIn"]) == false)
                        {
                            MainPage = new TransitionNavigationPage(new NewLoginPage());
                        }
                        else
                        {
                            // A link passes true here, while the start-up path with a page
                            // argument passes false.
                            MainPage = new TransitionNavigationPage(new ChangePassword(true));
                        }
                    }
                    else
                    {
                        // otherwise, just perform a default action: launching web page in browser
                        Device.OpenUri(uri);
                    }
                }
            }
        }
    }
}
