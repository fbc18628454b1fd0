/*
 * Collects a new company password, sends it with the held DECS password to the service, and routes
 * on the account status in the reply. The two-argument constructor first runs the parameterless
 * one, which builds the controls, then stores the DECS password and shows the passed error. On
 * submit, the page shows the spinner, disables the button and calls the service. It then either
 * shows an error, opens the DECS password page, or opens month selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObneDex.Constants;
using ObneDex.Helper;
using ObneDex.ServiceDeserializer;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Application = Xamarin.Forms.Application;
using Xamarin.Forms.Xaml;

namespace ObneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeCompanyPassword : ContentPage
    {
        /// <summary>
        /// Set only by the two-argument constructor, so a page built with the parameterless one
        /// sends null here.
        /// </summary>
        string descPassword;
        public ChangeCompanyPassword()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            txtPassword.Text = "";
            h2CenterText.Text = "Change Company Password";
            TextMain.Text = "By clicking \"Submit\" below you are authorizing ObneDex to collect data from your company on your behalf in order to assist you in monitoring your scheduled activities, paid and unpaid, and to help you estimate your expected pay.";
            ActivityIndicator.IsVisible = false;
            TapGestureRecognizer backImageTap = new TapGestureRecognizer();
            backImageTap.Tapped += Back_Clicked;
            backImage.GestureRecognizers.Add(backImageTap);
        }

        /// <summary>
        /// The chained this() runs InitializeComponent first, so TextError exists before it is
        /// written.
        /// </summary>
        public ChangeCompanyPassword(string descpassword, string errorMsg) : this()
        {
            descPassword = descpassword;
            TextError.Text = errorMsg;
            TextError.IsVisible = true;
        }

        async void Back_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Any failure while popping is shown in an alert rather than left to escape this
                // async void handler.
                await Navigation.PopAsync(true);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private async void btnSubmit_Clicked(object sender, EventArgs e)
        {
            // An empty field returns before the spinner or button change, so nothing needs
            // undoing.
            if (string.IsNullOrEmpty(txtPassword.Text))
                return;

            ActivityIndicator.IsVisible = true;
            btnSubmit.IsEnabled = false;
            var pilotId = Convert.ToString(Application.Current.Properties["pilotId"]);
            var isAdmin = Convert.ToString(Application.Current.Properties["isAdmin"]);

            List<ChangeCompanyPasswordDesc> response = null;
            try
            {
                // Both passwords are URL-encoded before being handed to the service call.
                response = await ServiceHelper.CallService<List<ChangeCompanyPasswordDesc>>(ServiceConstants.ChangeCompanyPassword, pilotId, System.Web.HttpUtility.UrlEncode(txtPassword.Text), System.Web.HttpUtility.UrlEncode(descPassword));
            }
            catch (Exception)
            {
                // A failed call leaves no reply, which is handled as an unreadable one below.
            }

            // With ?? true, a null response, an empty list or a null status all count as a match.
            // For example, an empty list gives FirstOrDefault() null, which becomes true, so the
            // error shows.
            if (response?.FirstOrDefault()?.AccountStatus?.Equals("invalidCompanyPassword") ?? true)
            {
                TextError.IsVisible = true;
                TextError.Text = "! We were unable to access the company site with this password. Please try again";
                ActivityIndicator.IsVisible = false;
                btnSubmit.IsEnabled = true;
                txtPassword.Text = "";
            }
            else if (response?.FirstOrDefault()?.AccountStatus?.Equals("invalidDecsPassword") ?? true)
            {
                ActivityIndicator.IsVisible = false;
                // This branch is reached only with a non-null status other than
                // invalidCompanyPassword.
                btnSubmit.IsEnabled = true;
                TextError.IsVisible = false;
                // The typed company password is handed to the next page and cleared only after the
                // push completes.
                await Navigation.PushAsync(new ChangeDECPassword(txtPassword.Text, "We successfully logged in with the Company password, but the DECS password failed.  Please update the DECS password too."));
                txtPassword.Text = "";

            }
            else
            {
                ActivityIndicator.IsVisible = false;
                btnSubmit.IsEnabled = true;
                TextError.IsVisible = false;
                txtPassword.Text = "";
                // The month-list address is filled in with the pilot id and admin flag from
                // application properties.
                var url = string.Format(ServiceConstants.PilotMonthList, pilotId.ToString(), isAdmin.ToString());
                await Navigation.PushAsync(new SelectMonth(url));
            }
        }
    }
}
