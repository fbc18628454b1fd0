/*
 * Code-behind for a page that shows a pilot's monthly duty data, or first a subscription message
 * that stands in front of it. The constructor builds the side menu and starts GetData. GetData
 * asks a service for a marketing message and then either loads the month data straight away or
 * shows the message panel. The month data request uses the constructor's argument as its service
 * address; that value is kept in monthServiceUrl so a swipe on the message panel can fetch the
 * data later. The side menu and the message panel are opened and closed with width and opacity
 * animations, each with its own overlay.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneDex.Constants;
using ObneDex.Helper;
using ObneDex.Interfaces;
using ObneDex.Models;
using ObneDex.ServiceDeserializer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.ListView;
using iOS = Xamarin.Forms.PlatformConfiguration.iOS;
using SeparatorStyle = Xamarin.Forms.PlatformConfiguration.iOSSpecific.SeparatorStyle;

namespace ObneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectMonth : ContentPage
    {
        protected readonly IAuthenticationService authenticationService;
        /// <summary>
        /// Set by GetData before any request is made, so the swipe handler can repeat the same
        /// month request after the message panel is dismissed.
        /// </summary>
        private string monthServiceUrl;
        public SelectMonth(string pilotId)
        {
            NavigationPage.SetHasNavigationBar(this, false);
          

            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            lst_Menu.On<iOS>().SetSeparatorStyle(SeparatorStyle.FullWidth);
            try
            {
                authenticationService = DependencyService.Get<IAuthenticationService>();
                // The order of these items fixes the row indexes that Lst_Menu_ItemTapped switches
                // on: 0 is Change Passwords, 1 is About, 2 is Logout and 3 is Back.
                var menuList = new List<ContextMenuItem>();
                menuList.Add(new ContextMenuItem() { ImageIcon = "passwordIcon", MenuText = "Change Passwords" });
                menuList.Add(new ContextMenuItem() { ImageIcon = "", MenuText = "About" });
                menuList.Add(new ContextMenuItem() { ImageIcon = "", MenuText = "Logout" });
                // Only admin users get the fourth row, Back, so index 3 can only be tapped by an
                // admin.
                if(Convert.ToBoolean(Application.Current.Properties["isAdmin"]))
                {
                     menuList.Add(new ContextMenuItem() { ImageIcon = "", MenuText = "Back" });
                }
                lst_Menu.ItemsSource = menuList;
                // GetData is async void and is not awaited, so the constructor returns while the
                // service calls are still running.
                GetData(pilotId);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }
        }

        async void GetData(string url)
        {
            ShowLoader();
            monthServiceUrl = url;
            try
            {
                // The marketing message request uses the pilotId stored in Application properties,
                // not the constructor's argument.
                string pilotId = Convert.ToString(Application.Current.Properties["pilotId"]);
                var pilotMarketingMessage =  await ServiceHelper.CallService<List<PilotMarketingMessage>>(ServiceConstants.GetPilotMarketingMessage,pilotId);
                // Month data loads at once when the service returns nothing, an empty list, or a
                // first message whose appAccess is null; any other first message is shown in the
                // panel instead.
                if(pilotMarketingMessage?.FirstOrDefault() == null || pilotMarketingMessage.FirstOrDefault().appAccess == null)
                {
                    
                   await LoadMonthData(url);
                }
                else
                {
                    ShowSubscriptionDetails(pilotMarketingMessage.FirstOrDefault());
                }
                // The loader is hidden on both paths; a failed call hides it below and shows the
                // error.
                HideLoader();
            }
            catch (Exception ex)
            {
                HideLoader();
                DisplayErrorMessage(ex);
            } 
        }

         
        async Task LoadMonthData(string url)
        {
            try
            {
                
                // If the call throws, LoadData is skipped and the exception goes to
                // DisplayErrorMessage, so the page stays empty.
                GetFlight monthlyPay = null;

                monthlyPay = await ServiceHelper.CallService<GetFlight>(url);
                LoadData(monthlyPay);
                
              
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }
        }

        void ShowSubscriptionDetails(PilotMarketingMessage pilotMarketingMessage)
        {
            try
            {
                lblSubHeader.Text = pilotMarketingMessage.messageTitle?.Replace("<br/>", Environment.NewLine);
                lblSubMessage.Text = pilotMarketingMessage.messageText?.Replace("<br/>", Environment.NewLine);
                btnSubscribe.Text = pilotMarketingMessage.linkTitle;
                btnSubscribe.BindingContext = pilotMarketingMessage.messageLink;
                // A missing link title hides the button, as "N/A" does.
                if (pilotMarketingMessage.linkTitle?.Equals("N/A") ?? true)
                    btnSubscribe.IsVisible = false;
                // With appAccess false the panel loses its swipe gesture and swipe image, so the
                // month data can't be reached from it; the header then takes both grid columns.
                if (pilotMarketingMessage.appAccess == false)
                {
                    stackSubscription.GestureRecognizers.Clear();
                    imgSwipeToExit.IsVisible = false;
                    Grid.SetColumnSpan(lblSubHeader, 2);
                }
                ShowSubscriptionMessage();
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }
        }

        /// <summary>
        /// Each call adds a new indicator to stackMain and HideLoader removes only one, so every
        /// ShowLoader needs exactly one matching HideLoader.
        /// </summary>
        void ShowLoader()
        {
            try
            {
                ActivityIndicator loader = new ActivityIndicator();

                loader.Color = Color.LightSlateGray;
                loader.IsRunning = true;
                loader.IsVisible = true;
                loader.HorizontalOptions = LayoutOptions.Center;
                loader.VerticalOptions = LayoutOptions.Center;
                loader.FlowDirection = FlowDirection.LeftToRight;
                loader.InputTransparent = false;

                stackMain.Children.Add(loader);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }
        }

        void HideLoader()
        {
            try
            {
                // Removes the first indicator found. If there is none, null is passed to Remove.
                var loader = stackMain.Children.OfType<ActivityIndicator>();
                stackMain.Children.Remove(loader.FirstOrDefault());
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }
        }

        /// <summary>
        /// Every step reads only the first entry of APIresponse; an empty list throws, and the
        /// exception is passed to DisplayErrorMessage.
        /// </summary>
        void LoadData(GetFlight data)
        {
            try
            {
                if (data == null)
                {
                    DisplayAlert("Error", "Something went wrong. Please contact your Administrator!", "OK");
                    return;
                }
                LoadMoreDetails(data.APIresponse[0].details);
                // The monthly summary is added to dutyPeriodDetail before the body cells, so it
                // sits above them.
                LoadMonthlyDetails(data.APIresponse[0].depSummary);
                // A non-empty NoDataMsg list shows its first message and skips the body cells;
                // otherwise the label is hidden and the cells are built.
                if (data.APIresponse[0].NoDataMsg != null && data.APIresponse[0].NoDataMsg.Count > 0)
                {
                    lblNoDataMsg.IsVisible = true;
                    LoadNoDataMsg(data.APIresponse[0].NoDataMsg);
                }
                else
                {
                    lblNoDataMsg.IsVisible = false;
                    LoadBodySub(data.APIresponse[0].part1BodyAndSubs);
                }

            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }
        }

        void LoadNoDataMsg(List<NoDataMsg> msgs)
        {
            lblNoDataMsg.Text = msgs[0].message;
        }

        void LoadMoreDetails(List<SummaryDetails> details)
        {
            try
            {
                if (!ListHelper.IsNullOrEmpty(details))
                {
                    dutyPeriodMoreContent.Children.Add(new DutyPeriodMoreContent(details));
                }
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }
        }

        void LoadBodySub(BodyAndSubs BodyAndSubs)
        {
            try
            {
                if (BodyAndSubs != null)
                {
                    // Adds one DutyPeriodCell per body item, in list order.
                    foreach (BodyItem part1BodySub in BodyAndSubs.BodyItem)
                    {
                        dutyPeriodDetail.Children.Add(new DutyPeriodCell(part1BodySub));
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }
        }

        void LoadMonthlyDetails(List<DepSummary> depSummary)
        {
            try
            {
                if (!ListHelper.IsNullOrEmpty(depSummary))
                {
                    // Only the first summary in the list is shown.
                    dutyPeriodDetail.Children.Add(new MonthlyDutySection(depSummary[0]));
                }
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }
        }

        async void Back_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopAsync(true);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }
        }

        void DisplayErrorMessage(Exception ex)
        {
           // The alert is skipped when the message contains "Bad Request" and also when the
           // message is null, because the null case falls back to true and is then negated.
           if(!(ex.Message?.Contains("Bad Request") ?? true))
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
         
        }

        void ShowMenu(object sender, EventArgs e)
        {
            Animation _animation, _animOpacity;
            // Widens the menu from 0 to 70% of the main page width; a main page 400 wide gives a
            // 280-wide menu. Rate 10 and length 500 mean 10 ms frames over half a second.
            _animation = new Animation((d) => stkMenuContent.WidthRequest = d, 0, Application.Current.MainPage.Width * 0.7, Easing.SinIn, () =>
                    {
                        _animation = null;
                    });

            _animOpacity = new Animation((d) => stkMenuContent.Opacity = d, 0, 1, Easing.SinIn, () =>
            {
                _animOpacity = null;
            });

            // Each commit gets a fresh Guid as its name, so the width and opacity animations don't
            // share a name and both run at once.
            _animation.Commit(stkMenuContent, Guid.NewGuid().ToString(), 10, 500, Easing.SinIn, (arg1, arg2) =>
            {

            }, null);

            _animOpacity.Commit(stkMenuContent, Guid.NewGuid().ToString(), 10, 500, Easing.SinIn, (arg1, arg2) =>
            {

            });
            // The overlay is shown at once, while the menu is still opening; OnBackButtonPressed
            // uses it to tell whether the menu is open.
            overlay.IsVisible = true;
        }

        void HideMenu(object sender, EventArgs e)
        {
            Animation _animation, _animOpacity;
            _animation = new Animation((d) => stkMenuContent.WidthRequest = d, Application.Current.MainPage.Width * 0.7, 0, Easing.SinIn, () =>
            {
                _animation = null;
            });

            _animOpacity = new Animation((d) => stkMenuContent.Opacity = d, 1, 0, Easing.SinIn, () =>
            {
                _animOpacity = null;
            });

            // The overlay is hidden only when the width animation ends, so it stays up while the
            // menu closes.
            _animation.Commit(stkMenuContent, Guid.NewGuid().ToString(), 10, 500, Easing.SinIn, (v, c) =>
            {
                overlay.IsVisible = false;
            });

            _animOpacity.Commit(stkMenuContent, Guid.NewGuid().ToString(), 10, 500, Easing.SinIn);
        }

        async void Lst_Menu_ItemTapped(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem at the end of this handler fires it again with index -1;
            // returning here stops that second call from acting.
            if (e.SelectedItemIndex == -1)
                return;

            if (e.SelectedItemIndex == 0)
            {
                await Navigation.PushAsync(new ChangePassword(false));
            }
            else if (e.SelectedItemIndex == 1)
            {
                await Navigation.PushAsync(new About());

            }
            else if (e.SelectedItemIndex == 2)
            {
                // Logout saves isLoggedIn as false before it opens the login page.
                Application.Current.Properties["isLoggedIn"] = false;
                await Application.Current.SavePropertiesAsync();
                await Navigation.PushAsync(new NewLoginPage());
            }
            else if (e.SelectedItemIndex == 3)
            {
                // Reuses Back_Clicked to pop this page; null arguments are fine because the
                // handler does not read them.
                Back_Clicked(null, null);
            }
            ((ListView)sender).SelectedItem = null;
        }

        protected override bool OnBackButtonPressed()
        {
            // Back first closes an open menu and consumes the press; if no menu is open, an admin
            // is sent to the previous page.
            if (overlay.IsVisible)
            {
                HideMenu(null, null);
                return true;

            }
            else if (Convert.ToBoolean(Application.Current.Properties["isAdmin"]))
            {
                Navigation.PopAsync(true);
                return true;
            }
            else
            {
                // Other users on Android close the app; on other platforms the press goes to the
                // base handling.
                if (Device.RuntimePlatform == "Android")
                    DependencyService.Get<IAndroidMethods>().CloseApp();
                return base.OnBackButtonPressed();
            }
        }

        async void BtnSubscribe_Clicked(object sender, EventArgs e)
        {
            // BindingContext holds the message's messageLink, set in ShowSubscriptionDetails.
            // Three key words open password pages, and any other value is opened as a URI.
            var str = ((Button)sender).BindingContext;
            if (str.Equals("changeCompanyPassword"))
            {
                await Navigation.PushAsync(new ChangeCompanyPassword());
            }
            else if (str.Equals("changeDECSPassword"))
            {
                await Navigation.PushAsync(new ChangeDECPassword());
            }
            else if (str.Equals("changeUnionPassword"))
            {
                await Navigation.PushAsync(new ChangeUnionPassword());
            }
            else
            {
                Device.OpenUri(new Uri(str.ToString()));
            }
        }

        /// <summary>
        /// Only reachable while the panel keeps its gesture, that is when appAccess is true. The
        /// panel closes, then the stored month request runs between ShowLoader and HideLoader.
        /// </summary>
        async void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            HideSubscriptionMessage();
            ShowLoader();
            await LoadMonthData(monthServiceUrl);
            HideLoader();
        }

        void ShowSubscriptionMessage()
        {
            Animation _animation, _animOpacity;
            // The panel grows to the full main page width, not the 70% used for the menu.
            _animation = new Animation((d) => stackSubscription.WidthRequest = d, 0,Application.Current.MainPage.Width, Easing.SinIn, () =>
            {
                _animation = null;
            });

            _animOpacity = new Animation((d) => stackSubscription.Opacity = d, 0, 1, Easing.SinIn, () =>
            {
                _animOpacity = null;
            }); 

            _animation.Commit(stackSubscription, Guid.NewGuid().ToString(), 10, 500, Easing.SinIn, (arg1, arg2) =>
            {

            });

            _animOpacity.Commit(stackSubscription, Guid.NewGuid().ToString(), 10, 500, Easing.SinIn, (arg1, arg2) =>
            {

            });
            overlay1.IsVisible = true;
        }
          

        void HideSubscriptionMessage()
        {
            Animation _animation, _animOpacity;
            // The animation starts from the panel's current width, so it closes smoothly even if
            // the opening animation hasn't finished.
            _animation = new Animation((d) => stackSubscription.WidthRequest = d, stackSubscription.Width, 0, Easing.SinIn, () =>
            {
                _animation = null;
            });

            _animOpacity = new Animation((d) => stackSubscription.Opacity = d, 1, 0, Easing.SinIn, () =>
            {
                _animOpacity = null;
            });

            _animation.Commit(stackSubscription, Guid.NewGuid().ToString(), 10, 500, Easing.SinIn, (v, c) =>
            {
                // As with the menu, overlay1 is hidden only when the shrink finishes.
                overlay1.IsVisible = false;
            });

            _animOpacity.Commit(stackSubscription, Guid.NewGuid().ToString(), 10, 500, Easing.SinIn);
        }

    }
}
