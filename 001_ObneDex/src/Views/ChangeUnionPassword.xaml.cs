/*
 * Lets the user submit a new union password: the pilot id from application properties and the
 * URL-encoded password are sent to a service. A missing reply or an invalid-password status shows
 * the error text and clears the field; any other reply opens the month selection page. Tapping the
 * back image pops this page.
 */
using ObneDex.Constants;
using ObneDex.Helper;
using ObneDex.ServiceDeserializer;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeUnionPassword : ContentPage
    {

        public ChangeUnionPassword()
        {
            // The system navigation bar is hidden, so the tap handler on the back image is this
            // page's only back control.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

            txtPassword.Text = "";
            h2CenterText.Text = "Change Union Password";
            TextMain.Text = "By clicking the \"Submit\" below you are authorizing ObneDex to collect data from your union on your behalf in order to assist you in monitoring your scheduled activities, paid and unpaid, and to help you estimate your expected pay.";
            TextError.Text = "! We were unable to access the union site with this password. Please try again.";
            ActivityIndicator.IsVisible = false;

            var tapGestureBack = new TapGestureRecognizer();
            tapGestureBack.Tapped += Back_Clicked;
            backImage.GestureRecognizers.Add(tapGestureBack);
        }

        async void Back_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private async void btnSubmit_Clicked(object sender, EventArgs e)
        {
            // An empty or null password returns silently, with no error shown and the button left
            // enabled.
            if(string.IsNullOrEmpty(txtPassword.Text))
            {
                return;
            }

            // Submit is disabled while the call runs so it cannot be sent twice; both branches
            // below re-enable it.
            ActivityIndicator.IsVisible = true;
            btnSubmit.IsEnabled = false;

            // Both keys must already be stored, because a missing key throws here, before the try
            // block.
            string pilotId = Convert.ToString(Application.Current.Properties["pilotId"]);
            string isAdmin = Convert.ToString(Application.Current.Properties["isAdmin"]);

            List<ChangeUnionPasswordDesc> changePasswordResponse = null;
            try
            {
                changePasswordResponse = await ServiceHelper.CallService<List<ChangeUnionPasswordDesc>>(ServiceConstants.ChangeUnionPassword, new[] { pilotId, System.Web.HttpUtility.UrlEncode(txtPassword.Text) });
            }
            catch (Exception)
            {
                // A failed call leaves no reply, which counts as rejection below.
            }

            // A null reply, an empty list or a null accountStatus all fall through to true and
            // count as rejection, as does the status "invalidUnionPassword"; only another non-null
            // status succeeds.
            if (changePasswordResponse?.FirstOrDefault()?.accountStatus?.Equals("invalidUnionPassword") ?? true)
            {
                TextError.IsVisible = true;

                ActivityIndicator.IsVisible = false;
                btnSubmit.IsEnabled = true;
                txtPassword.Text = "";
            }
            else
            {
                
                ActivityIndicator.IsVisible = false;
                btnSubmit.IsEnabled = true;
                txtPassword.Text = "";

                // The month list address is built from the pilot id and the admin flag, both read
                // before the call.
                var monthListUrl = string.Format(ServiceConstants.PilotMonthList, pilotId.ToString(), isAdmin.ToString());
                await Navigation.PushAsync(new SelectMonth(monthListUrl));
            }
        }
    }
}
