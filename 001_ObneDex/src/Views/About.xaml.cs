/*
 * Builds an About page that hides the navigation bar, keeps content inside the iOS safe area and
 * lists the app version and build plus two legal entries. Selecting a legal entry opens its web
 * page, and the back button pops this page.
 */
namespace ObneDex.Views {
    using System;
    using System.Collections.Generic;
    using Xamarin.Forms;
    using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
    using NavigationPage = Xamarin.Forms.NavigationPage;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class About : ContentPage {

        public About() {
            // This must run before BindList, because lst_Menu exists only after the XAML loads.
            this.InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            BindList();
        }

        async void Button_Clicked(System.Object sender, System.EventArgs e) {
            try {
                // The handler is async void, so a failed pop is shown as an alert rather than
                // thrown.
                await Navigation.PopAsync(true);
            } catch (System.Exception ex) {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        void BindList() {
            // A version of 1.2 and build 34 gives "Version 1.2(34)".
            var versionString = $"Version {DependencyService.Get<Interfaces.IAppVersionAndBuild>().GetVersionNumber()}({DependencyService.Get<Interfaces.IAppVersionAndBuild>().GetBuildNumber()})";
            var aboutLst = new List<string> { versionString, "Privacy Policy", "Terms and Conditions" };
            lst_Menu.ItemsSource = aboutLst;
        }

        void Lst_Menu_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e) {
            // Index 0 is the version row, which has no case and does nothing; indices 1 and 2
            // follow the order of the list built in BindList.
            switch (e.SelectedItemIndex) {
            case 1:
                Device.OpenUri(new Uri("https://www.wageportal.example/legal/privacy-policy"));
                break;

            case 2:
                Device.OpenUri(new Uri("https://www.wageportal.example/legal/terms-and-conditions"));
                break;
            }
        }
    }
}
