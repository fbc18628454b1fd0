/*
 * Handles the login form. The tap handler checks both fields, logs in through the
 * IAuthenticationService from DependencyService, and fetches the pilot by e-mail with the new
 * token. It then stores the login flag, pilot ID and admin flag in Application.Current.Properties.
 * Finally it replaces MainPage with the pilot picker for universal access, or with that pilot's
 * month list otherwise. Any exception along the way shows its message in lblError.
 */
using ObneDex.Constants;
using ObneDex.Controls;
using ObneDex.Helper;
using ObneDex.Interfaces;
using ObneDex.ServiceDeserializer;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewLoginPage : ContentPage
    {
        public NewLoginPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private async void btnLogin_Clicked(object sender, EventArgs e)
        {
            // An empty field sends nothing.
            if (string.IsNullOrEmpty(txtUserName.Text) || string.IsNullOrEmpty(txtPassword.Text))
                return;

            // The old error is hidden and the button disabled, so a second tap can't start another
            // login while this one is awaited.
            lblError.IsVisible = false;
            AILogin.IsVisible = true;
            btnLogin.IsEnabled = false;
            try
            {
                await DependencyService.Get<IAuthenticationService>().Login(txtUserName.Text, txtPassword.Text);
                // Needs the token that Login has just stored. The e-mail is escaped because
                // string.Format inserts it into the query as it is.
                PilotByEmail pilot = await ServiceHelper.CallService<PilotByEmail>(ServiceConstants.PilotByEmail, Uri.EscapeDataString(txtUserName.Text));

                Application.Current.Properties["isLoggedIn"] = true;
                Application.Current.Properties["pilotId"] = pilot.data.ID;
                Application.Current.Properties["isAdmin"] = pilot.data.universalAccess;
                // Saved before MainPage is replaced, so the stored state is written even if the
                // app closes right after.
                await Application.Current.SavePropertiesAsync();

                // The same start pages as App picks for a logged-in user.
                if (pilot.data.universalAccess)
                {
                    Application.Current.MainPage = new TransitionNavigationPage(new SelectPilot());
                }
                else
                {
                    // In this branch universalAccess is false, so pilot ID 42 gives
                    // "GET_PilotMonthList_?pilotID=42&isAdmin=False".
                    string pilotAPIUrl = string.Format(ServiceConstants.PilotMonthList, pilot.data.ID, pilot.data.universalAccess);
                    Application.Current.MainPage = new TransitionNavigationPage(new SelectMonth(pilotAPIUrl));
                }
            }
            catch (Exception ex)
            {
                lblError.Text = ex.Message;
                lblError.IsVisible = true;
            }
            // Runs after both success and failure; after success, this page has already been
            // replaced.
            AILogin.IsVisible = false;
            btnLogin.IsEnabled = true;
        }

        private async void ForgotPassword_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ForgotPassword());
        }
    }
}
