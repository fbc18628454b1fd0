/*
 * A page that takes a new DECS password and sends it to a service along with the company password
 * it was given and the pilot id from application properties. It then routes on the account status
 * of the first reply item. A missing reply or status, or "invalidCompanyPassword", opens the
 * company-password page carrying the typed password; "invalidDecsPassword" shows an error here;
 * any other status opens month selection. Only the two-argument constructor sets companyPassword,
 * so after the parameterless one it stays null.
 */
using ObneDex.Constants;
using ObneDex.Helper;
using ObneDex.ServiceDeserializer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace ObneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeDECPassword : ContentPage
    {
        /// <summary>
        /// URL-encoded and sent as the current company password on submit.
        /// </summary>
        string companyPassword;
        public ChangeDECPassword()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            txtPassword.Text = "";
            h2CenterText.Text = "Change DECS Password";
            TextMain.Text = "By clicking the \"Submit\" below you are authorizing ObneDex to collect data from your company on your behalf in order to assist you in monitoring your scheduled activities, paid and unpaid, and to help you estimate your expected pay.";
            ActivityIndicator.IsVisible = false;
            TapGestureRecognizer back = new TapGestureRecognizer();
            back.Tapped += Back_Clicked;
            backImage.GestureRecognizers.Add(back);
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the controls exist before the error
        /// label is filled and shown.
        /// </summary>
        public ChangeDECPassword(string companypassword, string errorMsg) : this()
        {
            companyPassword = companypassword;
            TextError.Text = errorMsg;
            TextError.IsVisible = true;
        }

        async void Back_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Pops this page with animation; any exception is shown as an alert instead of
                // propagating from the async void handler.
                await Navigation.PopAsync(true);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private async void btnSubmit_Clicked(object sender, EventArgs e)
        {
            // An empty box just returns, with no message shown.
            if (string.IsNullOrEmpty(txtPassword.Text))
            {
                return;
            }
            // Shows the spinner and disables the button while the call runs; each of the three
            // branches below restores both.
            ActivityIndicator.IsVisible = true;
            btnSubmit.IsEnabled = false;
            var pilotId = Convert.ToString(Application.Current.Properties["pilotId"]);
            var isAdmin = Convert.ToString(Application.Current.Properties["isAdmin"]);
            List<ChangeCompanyPasswordDesc> allDecDetails = null;
            try
            {
                // Both passwords are URL-encoded so characters such as spaces or ampersands reach
                // the service intact.
                allDecDetails = await ServiceHelper.CallService<List<ChangeCompanyPasswordDesc>>(ServiceConstants.ChangeCompanyPassword, pilotId, HttpUtility.UrlEncode(companyPassword), HttpUtility.UrlEncode(txtPassword.Text));
            }
            catch (Exception)
            {
                // A failed call leaves no reply, which is handled as a service failure below.
            }
            // The trailing ?? true sends a null list, an empty list, a null first item or a null
            // status into this branch. For example, a thrown call leaves allDecDetails null and
            // lands here, the same as a rejected company password.
            if (allDecDetails?.FirstOrDefault()?.AccountStatus?.Equals("invalidCompanyPassword") ?? true)
            {
                ActivityIndicator.IsVisible = false;
                btnSubmit.IsEnabled = true;
                TextError.IsVisible = false;
                // Passes the typed DECS password to the next page before the box is cleared.
                await Navigation.PushAsync(new ChangeCompanyPassword(txtPassword.Text, "We attempted to verify the DECS password, but the Company password failed. Please update the Company password too."));
                txtPassword.Text = "";
            }
            else if (allDecDetails?.FirstOrDefault()?.AccountStatus?.Equals("invalidDecsPassword") ?? true)
            {
                TextError.Text = "! We were unable to access DECS with this password. Please try again.";
                TextError.IsVisible = true;
                ActivityIndicator.IsVisible = false;
                btnSubmit.IsEnabled = true;
                txtPassword.Text = "";
            }
            else
            {
                ActivityIndicator.IsVisible = false;
                btnSubmit.IsEnabled = true;
                TextError.IsVisible = false;
                txtPassword.Text = "";
                // Builds the month-list request by filling the PilotMonthList format with the
                // pilot id and admin flag.
                var checkStatus = string.Format(ServiceConstants.PilotMonthList, pilotId.ToString(), isAdmin.ToString());
                await Navigation.PushAsync(new SelectMonth(checkStatus));
            }
        }
    }
}
