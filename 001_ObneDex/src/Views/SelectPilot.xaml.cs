/*
 * Fetches a pilot list from a service and shows it in a searchable list, adds a summary details
 * section, and offers a slide-in side menu. The constructor styles the iOS lists, builds the menu
 * entries and starts GetData. GetData shows a spinner, awaits the service call, then passes the
 * result to LoadData, which fills the details container and the pilot list. The field lst keeps
 * every loaded pilot; the search handler binds filtered copies of it and restores it when the text
 * is cleared. The overlay's visibility marks whether the menu is open, which the back button
 * handler relies on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ObneDex.Helper;
using ObneDex.Models;
using ObneDex.ServiceDeserializer;
using ObneDex.Constants;
using ObneDex.Renderer;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using ObneDex.Interfaces;

namespace ObneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectPilot : ContentPage
    {
        public SelectPilot()
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            this.On<iOS>().SetUseSafeArea(true);

            lst_Menu.On<iOS>().SetSeparatorStyle(SeparatorStyle.FullWidth);
            list.On<iOS>().SetSeparatorStyle(SeparatorStyle.FullWidth);
                     
            // Lst_Menu_ItemTapped acts on the position of each entry: index 0 opens
            // ChangePassword, 1 opens About and 2 logs out. Reordering these entries changes what
            // each row does.
            var menuItems = new List<ContextMenuItem>();
            menuItems.Add(new ContextMenuItem() { ImageIcon = "passwordIcon", MenuText = "Change Passwords" });
            menuItems.Add(new ContextMenuItem() { ImageIcon = "", MenuText = "About" });
            menuItems.Add(new ContextMenuItem() { ImageIcon = "", MenuText = "Logout" });

            lst_Menu.ItemsSource = menuItems;

            try
            {
                // GetData is async void, so this catch only sees exceptions thrown before its
                // first await. Later failures are handled inside GetData itself.
                GetData();
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }
        }

        private async void GetData()
        {
            try
            {
                // The loader is shown before the service call and hidden after LoadData, or in the
                // catch when the call fails.
                ShowLoader();
                GetFlight data = null;
               // The constructor has already returned by the time this call completes, so the page
               // appears first with the spinner and is filled in afterwards.
               data = await ServiceHelper.CallService<GetFlight>(ServiceConstants.PilotList);

                LoadData(data);
                HideLoader();
            }
            catch (Exception ex)
            {
                HideLoader();
                DisplayErrorMessage(ex);
            }

        }


        private void ShowLoader()
        {
            try
            {
                // Each call builds a new spinner. Inserting at index 1 needs stackMain to already
                // hold at least one child; with none, Insert throws and the catch reports it.
                ActivityIndicator indicator = new ActivityIndicator();
                indicator.Color = Color.LightSlateGray;
                indicator.IsRunning = true;
                indicator.IsVisible = true;
                indicator.HorizontalOptions = LayoutOptions.Center;
                indicator.VerticalOptions = LayoutOptions.Center ;
                indicator.FlowDirection = FlowDirection.LeftToRight;
                indicator.InputTransparent = false;
                stackMain.Children.Insert(1,indicator);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }
        }

        private void HideLoader()
        {
            try
            {
                // Only the first indicator found is removed, so each ShowLoader call must be
                // matched by one HideLoader call.
                var lst = stackMain.Children.OfType<ActivityIndicator>();
                stackMain.Children.Remove(lst.FirstOrDefault());
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }
        }

        /// <summary>
        /// All pilots from the service. Searching never changes this list, and LoadBodySub appends
        /// to it rather than replacing it.
        /// </summary>
        private List<Pilot> lst = new List<Pilot>();
      

        private void LoadData(GetFlight data)
        {
            try
            {
                if (data == null)
                {
                    // The alert is not awaited, so the method returns at once and neither the
                    // details nor the list are filled.
                    DisplayAlert("Error", "Something went wrong. Please contact your Administrator!", "OK");
                    return;
                }

                // Only the first element of APIresponse is read. An empty array throws here, and
                // the catch shows the error.
                LoadMoreDetails(data.APIresponse[0].details);
                LoadBodySub(data.APIresponse[0].part1BodyAndSubs);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }
        }

        private void LoadMoreDetails(List<SummaryDetails> details)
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

        private void LoadBodySub(BodyAndSubs BodyAndSubs)
        {
            try
            {
                if (BodyAndSubs != null)
                {
                    foreach (var item in BodyAndSubs.BodyItem)
                    {
                        // Title entry 0 becomes Name, entry 1 LastName and entry 2 FirstName. The
                        // indexers are not null-conditional, so a title list with fewer than three
                        // entries, or a null title or columns, throws. That ends the loop, the
                        // catch reports it, and the list is never bound.
                        lst.Add(new Pilot() { Name = item?.title?.FirstOrDefault()?.text, FirstName = item?.title[2]?.text, LastName = item?.title[1]?.text, Id = item?.columns[0]?.col1?.FirstOrDefault()?.line1?.FirstOrDefault()?.text, Link = item.link });
                    }

                    list.ItemsSource = lst;
                }
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }
        }

        private void DisplayErrorMessage(Exception ex)
        {
            // An alert appears only when the message is non-null and lacks "Bad Request". For
            // example, "Timeout" gives Contains false, so the alert shows. A null message falls to
            // true, so nothing is shown.
            if (!(ex.Message?.Contains("Bad Request") ?? true))
            {
                DisplayAlert("Error", ex.Message, "OK");
                return;
            }
        }

        private void SearchContent_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                var tempList = new List<Pilot>();

                // A comma means "last, first". For example, "smi, jo" gives lName "smi" and fName
                // "jo", and both names are matched by case-insensitive prefix. Asterisks are
                // stripped, and text after a second comma is ignored.
                if (e.NewTextValue.Contains(","))
                {
                    var fName = e.NewTextValue.Split(',')[1].Trim()?.ToLower();
                    var lName = e.NewTextValue.Split(',')[0].Trim()?.ToLower();

                    if (string.IsNullOrEmpty(fName))
                    {
                        // "smith," leaves fName empty, so only the last-name prefix is checked.
                        // ",john" falls through to the first-name branch below.
                        tempList = lst.Where(x => x.LastName.ToLower().Trim().StartsWith(lName.Replace("*", string.Empty))).ToList();
                    }
                    else if (string.IsNullOrEmpty(lName))
                    {
                        tempList = lst.Where(x => x.FirstName.ToLower().Trim().StartsWith(fName.Replace("*", string.Empty))).ToList();
                    }
                    else
                    {
                        tempList = lst.Where(x => x.FirstName.ToLower().StartsWith(fName.Replace("*", string.Empty)) && x.LastName.ToLower().Trim().StartsWith(lName.Replace("*", string.Empty))).ToList();
                    }
                }
                else
                {
                    // find id
                    int id;
                    // Text that parses as an int is searched as an id by substring. For example,
                    // "42" matches ids "1042" and "420". Pilots with a null Id never match. Digit
                    // strings too large for int fail to parse and go to the name search instead.
                    if (int.TryParse(e.NewTextValue, out id))
                    {

                        tempList = lst.Where(x => x.Id?.Contains(e.NewTextValue.Trim()) ?? false).ToList();
                    }
                    else
                    {
                        // Plain text matches a pilot whose last or first name starts with it,
                        // ignoring case and asterisks.
                        tempList = lst.Where(x => x.LastName.ToLower().Trim().StartsWith(e.NewTextValue.ToLower().Trim().Replace("*", string.Empty)) || x.FirstName.ToLower().Trim().StartsWith(e.NewTextValue.ToLower().Trim().Replace("*", string.Empty))).ToList();
                    }
                }

                list.ItemsSource = tempList;
                return;
            }

            // Empty text restores the full list.
            list.ItemsSource = lst;
        }


#region Tap events

        async void List_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as Pilot;
            // The tapped pilot's Link is handed to SelectMonth to load that pilot's months.
            await Navigation.PushAsync(new SelectMonth(item.Link));
        }

        void ShowMenu(object sender, EventArgs e)
        {
            Animation _animation;
            Animation _animOpacity;

            // Width grows from 0 to 70% of the main page width while opacity goes from 0 to 1,
            // over 500 ms in 10 ms steps. Each Commit gets a fresh Guid name, so the two
            // animations do not cancel each other.
            _animation = new Animation(
                   direction =>
                   {
                       stkMenuContent.WidthRequest = direction;
                   }, 0, Xamarin.Forms.Application.Current.MainPage.Width * 0.7, Easing.SinIn, () =>
                   {
                       _animation = null;

                   });
            _animOpacity = new Animation(
                 direction =>
                 {
                     stkMenuContent.Opacity = direction;
                 }, 0, 1, Easing.SinIn, () =>
                 {
                     _animOpacity = null;
                 });

            _animation.Commit(stkMenuContent, Guid.NewGuid().ToString(), 10, 500, Easing.SinIn);
            _animOpacity.Commit(stkMenuContent, Guid.NewGuid().ToString(), 10, 500, Easing.SinIn);

            // The overlay is shown immediately on open. HideMenu clears it only once the width
            // animation finishes.
            overlay.IsVisible = true;
        }

        void HideMenu(object sender, EventArgs e)
        {
            Animation _animation;
            Animation _animOpacity;

            _animation = new Animation(
                  direction =>
                  {
                      stkMenuContent.WidthRequest = direction;
                  }, Xamarin.Forms.Application.Current.MainPage.Width * 0.7, 0, Easing.SinIn, () =>
                  {
                      _animation = null;

                  });

            _animOpacity = new Animation(
                direction =>
                {
                    stkMenuContent.Opacity = direction;
                }, 1, 0, Easing.SinIn, () =>
                {
                    _animOpacity = null;
                });

            // The finished callback hides the overlay after the panel has collapsed, which also
            // marks the menu as closed for the back button.
            _animation.Commit(stkMenuContent, Guid.NewGuid().ToString(), 10, 500, Easing.SinIn, (v, c) =>
            {
                overlay.IsVisible = false;
            });
            _animOpacity.Commit(stkMenuContent, Guid.NewGuid().ToString(), 10, 500, Easing.SinIn, null);
        }


        private async void Lst_Menu_ItemTapped(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection at the end of this handler raises it again with no selection,
            // and this check makes that second call return early.
            if (e.SelectedItemIndex == -1)
            {
                return;
            }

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
                // The logged-out flag is saved to persisted properties before the session is
                // cleared and the login page is pushed.
                Xamarin.Forms.Application.Current.Properties["isLoggedIn"] = false;
                await Xamarin.Forms.Application.Current.SavePropertiesAsync();
                AuthorizationConstants.Logout();
                await Navigation.PushAsync(new NewLoginPage());
            }

            ((Xamarin.Forms.ListView)sender).SelectedItem = null;
        }

        protected override bool OnBackButtonPressed()
        {
            // While the menu is open, Back closes it and consumes the press. Otherwise, on
            // Android, the app is closed through the platform service before the default handling
            // runs.
            if (overlay.IsVisible)
            {
                HideMenu(null, null);
                return true;
            }

            if (Device.RuntimePlatform == "Android")
            {
                DependencyService.Get<IAndroidMethods>().CloseApp();
            }

            return base.OnBackButtonPressed();
        }


#endregion
    }
}
