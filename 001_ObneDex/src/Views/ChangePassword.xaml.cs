/*
 * Password-change menu page: it hides the navigation bar, uses its own header text, and sends the
 * user to one of three password pages via tap handlers wired in XAML. The back image works only
 * when the page was not opened from a link.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace ObneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePassword : ContentPage
    {
        /// <summary>
        /// With isFromLink true, the back image is hidden and gets no tap handler, so this page
        /// offers no way back.
        /// </summary>
        public ChangePassword(bool isFromLink = false)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // Keeps the content inside the iOS safe-area insets.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            h2CenterText.Text = "Change Passwords";

            if (isFromLink)
            {
                backImage.IsVisible = false;
            }
            else
            {
                backImage.IsVisible = true;

                // The handler is attached only here, so taps do nothing when the image is hidden.
                TapGestureRecognizer back = new TapGestureRecognizer();
                back.Tapped += Back_Clicked;
                backImage.GestureRecognizers.Add(back);
            }
        }
        async private void Back_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The handler is async void, so a failed pop is caught here and shown as an alert
                // rather than left unhandled.
                await Navigation.PopAsync(true);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private void ChangeCompanyPassword_Tapped(object sender, EventArgs e)
        {
            // PushAsync is not awaited, so a navigation failure is not caught here, unlike the
            // back handler.
            Navigation.PushAsync(new ChangeCompanyPassword());
        }

        private void ChangeDECsPassword_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ChangeDECPassword());
        }

        private void ChangeUnionPassword_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ChangeUnionPassword());
        }
    }
}
