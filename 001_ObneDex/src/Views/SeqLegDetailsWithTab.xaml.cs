/*
 * Builds a Xamarin.Forms detail page that fetches section data from a service and renders it as
 * stacked views, optionally under up to three tabs whose titles and URLs come from a separate tab
 * descriptor. Each constructor starts one of the GetData variants. The URL-based variant fills the
 * tab buttons, keeps each tab's URL in a label's Text, and fires the selected tab's click handler.
 * A click handler recolors the tabs and starts a Load*Data method, which clears the content
 * containers, fetches that tab's URL and passes the result to section loaders that append views in
 * call order. The hasClicked flag and paired ShowLoader/HideLoader calls are the state these
 * methods share.
 */
using ObneDex.Helper;
using ObneDex.ServiceDeserializer;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using static ObneDex.Constants.ServiceConstants;
using PageType = ObneDex.Constants.PageTypes;

namespace ObneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class SeqLegDetailsWithTab : ContentPage
    {
        /// <summary>
        /// Set to true when a click is triggered
        /// </summary>
        private bool hasClicked;

        /// <summary>
        /// SeqLegDetails constructor
        /// </summary>
        public SeqLegDetailsWithTab(string url)
        {
            // The navigation bar is hidden, so the back image tap wired in AddBackClickEvent
            // provides the back action; only this constructor also turns on the iOS safe area.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
            // GetData is async void and returns here at its first await, so this catch only sees
            // exceptions thrown before that point; later failures are handled inside GetData
            // itself.
            try
            {
                AddBackClickEvent();
                GetData(url);
            }
            catch (Exception e)
            {
                DisplayAlert("Error", e.Message, "OK");
            }
        }

        /// <summary>
        /// Loads a single page with no tab descriptor; GetSummaryData renders the response with the
        /// schedule layout.
        /// </summary>
        public SeqLegDetailsWithTab(string url, bool isSumamryItem)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            try
            {
                AddBackClickEvent();
                GetSummaryData(url);
            }
            catch (Exception e)
            {
                DisplayAlert("Error", e.Message, "OK");
            }
        }

        /// <summary>
        /// Loads by sequence leg ID and month; only PageType.SummaryItems triggers a service call,
        /// and any other type ends in the generic error alert because data stays null.
        /// </summary>
        public SeqLegDetailsWithTab(string seqLegID, string month, PageType type)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            try
            {
                AddBackClickEvent();
                GetData(seqLegID, month, type);
            }
            catch (Exception e)
            {
                DisplayAlert("Error", e.Message, "OK");
            }
        }

        private async void GetData(string seqLegID, string month, PageType type)
        {
            try
            {
                ShowLoader();
                // header3Button is hidden before the load; LoadHeader3 later removes either it or
                // header3 from stackMain, depending on the response.
                header3Button.IsVisible = false;
                GetFlightWithTab data = null;
                if (PageType.SummaryItems == type)
                    data = await ServiceHelper.CallService<GetFlightWithTab>(SummaryItems, new string[] { seqLegID, month });
                // Null covers both a non-summary type and an empty service result; the loader is
                // hidden first so it does not keep spinning behind the alert.
                if (data == null)
                {
                    HideLoader();
                    await DisplayAlert("Error", "Something went wrong. Please contact your Administrator!", "OK");
                    return;
                }
                LoadSchedulePageData(data);
                HideLoader();
            }
            catch (Exception ex)
            {
                HideLoader();
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private async void GetSummaryData(string url)
        {
            try
            {
                ShowLoader();
                header3Button.IsVisible = false;
                GetFlightWithTab data = null;
                // A null response reaches LoadSchedulePageData, whose first dereference throws;
                // the catch below then hides the loader and shows the exception message.
                data = await ServiceHelper.CallService<GetFlightWithTab>(url);
                LoadSchedulePageData(data);
                HideLoader();
            }
            catch (Exception ex)
            {
                HideLoader();
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private async void GetData(string url)
        {
            try
            {
                ShowLoader();
                // Here header3 is hidden rather than header3Button; the tab load that follows
                // decides, through LoadHeader3, which of the two stays in stackMain.
                header3.IsVisible = false;
                TabEngine data = await ServiceHelper.CallService<TabEngine>(url);
                // tabs[0] supplies the summary URL and title and tabs[1] the schedule ones, both
                // from the first APIresponse entry. Each URL is kept in a label's Text so the
                // Load*Data methods can read it on later tab switches. A descriptor with fewer
                // than two tabs throws and ends in the catch's alert.
                lblLinkSummary.Text = data.APIresponse.FirstOrDefault().tabs[0].link;
                btnSummary.Text = data.APIresponse.FirstOrDefault().tabs[0].title.FirstOrDefault().text;
                lblLinkSchedule.Text = data.APIresponse.FirstOrDefault().tabs[1].link;
                btnSchedule.Text = data.APIresponse.FirstOrDefault().tabs[1].title.FirstOrDefault().text;
                // The pay check tab is made visible only when a third tab exists and its first
                // title text is not null or empty; otherwise btnPilotPayCheck keeps its XAML
                // visibility and lblLinkPilotPayCheck stays unset.
                if (data.APIresponse.FirstOrDefault().tabs.Count > 2)
                {
                    if (!string.IsNullOrEmpty(data.APIresponse.FirstOrDefault().tabs[2].title.FirstOrDefault().text))
                    {
                        btnPilotPayCheck.IsVisible = true;
                        lblLinkPilotPayCheck.Text = data.APIresponse.FirstOrDefault().tabs[2].link;
                        btnPilotPayCheck.Text = data.APIresponse.FirstOrDefault().tabs[2].title.FirstOrDefault().text;
                    }
                }
                // Clears the guard so the programmatic click below is not ignored; the chosen
                // handler sets it again, and its load resets it when finished.
                hasClicked = false;
                // The selected value maps tab1 to the schedule handler and tab2 to the summary
                // handler; any other value, including null, opens the pilot paycheck tab. Null
                // sender and args are passed because the handlers read neither.
                if (data.APIresponse.FirstOrDefault().selected == "tab1")
                {
                    btnSchedule_Clicked(null, null);
                }
                else if (data.APIresponse.FirstOrDefault().selected == "tab2")
                {
                    btnSummary_Clicked(null, null);
                }
                else
                {
                    BtnPilotPayCheck_Clicked(null, null);
                }
                // If the tab load is still awaiting its service call, two indicators exist now;
                // this removes the first, and the tab load removes its own when done.
                HideLoader();
            }
            catch (Exception ex)
            {
                HideLoader();
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        ///  Add Back click Event
        /// </summary>
        private void AddBackClickEvent()
        {
            // Tapping the back image calls Back_Clicked; each constructor calls this once, so one
            // recognizer is attached per page.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += Back_Clicked;
            backImage.GestureRecognizers.Add(tapGestureRecognizer);
        }

        /// <summary>
        /// Show indicator view
        /// </summary>
        private void ShowLoader()
        {
            try
            {
                // Each call appends a new indicator to stackMain rather than reusing one, so every
                // ShowLoader must be matched by one HideLoader or a spinner is left behind.
                ActivityIndicator activityInd = new ActivityIndicator();
                activityInd.Color = Color.LightSlateGray;
                activityInd.IsRunning = true;
                activityInd.IsVisible = true;
                activityInd.HorizontalOptions = LayoutOptions.Center;
                activityInd.VerticalOptions = LayoutOptions.Center;
                activityInd.FlowDirection = FlowDirection.LeftToRight;
                activityInd.InputTransparent = false;
                stackMain.Children.Add(activityInd);
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Hide indicator view
        /// </summary>
        private void HideLoader()
        {
            try
            {
                // Removes only the first indicator found, so overlapping loads each remove one;
                // for example, two ShowLoader calls need two HideLoader calls.
                var children = stackMain.Children.OfType<ActivityIndicator>();
                stackMain.Children.Remove(children.FirstOrDefault());
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Empties the four containers that the section loaders append to, so a tab switch does not
        /// stack the new tab's views under the old ones; header labels are not cleared here.
        /// </summary>
        private void ClearContent()
        {
            // ToList takes a snapshot first, because removing from Children while enumerating it
            // directly would throw InvalidOperationException.
            foreach (var child in progressBar.Children.ToList())
            {
                progressBar.Children.Remove(child);
            }
            foreach (var child in dutyPeriodMoreContent.Children.ToList())
            {
                dutyPeriodMoreContent.Children.Remove(child);
            }
            foreach (var child in dutyPeriodDetail.Children.ToList())
            {
                dutyPeriodDetail.Children.Remove(child);
            }
            foreach (var child in footerView.Children.ToList())
            {
                footerView.Children.Remove(child);
            }
        }

        /// <summary>
        /// API call to fetch data
        /// </summary>
        private async void LoadScheduledData()
        {
            try
            {
                ShowLoader();
                ClearContent();
                // The URL comes from lblLinkSchedule, filled by GetData(url); the response type
                // matches what LoadSchedulePageData takes.
                var data = await ServiceHelper.CallService<GetFlightWithTab>(lblLinkSchedule.Text);
                // Every exit path resets hasClicked; without that, all three tab buttons would
                // ignore taps after a failed load.
                if (data == null)
                {
                    HideLoader();
                    hasClicked = false;
                    await DisplayAlert("Error", "Something went wrong. Please contact your Administrator!", "OK");
                    return;
                }
                LoadSchedulePageData(data);
                HideLoader();
                // Reset only once the content is rendered or the load has failed, so the tab guard
                // stays closed while a load is in flight.
                hasClicked = false;//reseting button click
            }
            catch (Exception ex)
            {
                HideLoader();
                hasClicked = false;
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Renders a GetFlightWithTab response. Each loader skips its section when the data is null
        /// or empty. Loaders writing to dutyPeriodDetail append in call order, so this sequence
        /// sets the on-screen order of sections. An empty APIresponse throws out to the caller's
        /// catch.
        /// </summary>
        private void LoadSchedulePageData(GetFlightWithTab data)
        {
            LoadHeader2(data.APIresponse[0].header2);
            LoadHeader3(data.APIresponse[0].header3);
            LoadProgressTracker(data.APIresponse[0].progressTracker);
            LoadMoreDetails(data.APIresponse[0].details);
            LoadBodySub(data.APIresponse[0].detail1BodyAndSub);
            LoadMonthlyDetails(data.APIresponse[0].depSummary);
            LoadBaseRate(data.APIresponse[0].startingRateCard);
            // part1BodyAndSubs is the tabbed variant here, rendered by LoadBodySubWithTab as rate
            // cards interleaved with cells.
            LoadBodySubWithTab(data.APIresponse[0].part1BodyAndSubs);
            LoadBodySub(data.APIresponse[0].day1Prem);
            LoadBodySub(data.APIresponse[0].month1ExtrasBodyandSubs);
            LoadMonthlyDetails(data.APIresponse[0].month2Summary);
            LoadBaseRate(data.APIresponse[0].arrRateCard);
            LoadBodySub(data.APIresponse[0].day2BodyAndSubs);
            LoadBaseRate(data.APIresponse[0].endOfSeqRateCard);
            LoadBodySub(data.APIresponse[0].endOfFlightPrem);
            LoadBodySub(data.APIresponse[0].month2ExtrasBodyandSubs);
            LoadFooterNote(data.APIresponse[0].footnotes);
        }

        /// <summary>
        /// Uses the same section order as LoadSchedulePageData but for GetFlight, whose
        /// part1BodyAndSubs is rendered as plain cells by LoadBodySub.
        /// </summary>
        private void LoadPilotPaycheckPageData(GetFlight data)
        {
            LoadHeader2(data.APIresponse[0].header2);
            LoadHeader3(data.APIresponse[0].header3);
            LoadProgressTracker(data.APIresponse[0].progressTracker);
            LoadMoreDetails(data.APIresponse[0].details);
            LoadBodySub(data.APIresponse[0].detail1BodyAndSub);
            LoadMonthlyDetails(data.APIresponse[0].depSummary);
            LoadBaseRate(data.APIresponse[0].startingRateCard);
            LoadBodySub(data.APIresponse[0].part1BodyAndSubs);
            LoadBodySub(data.APIresponse[0].day1Prem);
            LoadBodySub(data.APIresponse[0].month1ExtrasBodyandSubs);
            LoadMonthlyDetails(data.APIresponse[0].month2Summary);
            LoadBaseRate(data.APIresponse[0].arrRateCard);
            LoadBodySub(data.APIresponse[0].day2BodyAndSubs);
            LoadBaseRate(data.APIresponse[0].endOfSeqRateCard);
            LoadBodySub(data.APIresponse[0].endOfFlightPrem);
            LoadBodySub(data.APIresponse[0].month2ExtrasBodyandSubs);
            LoadFooterNote(data.APIresponse[0].footnotes);
        }

        /// <summary>
        /// API call to fetch data of Summary tab
        /// </summary>
        private async void LoadSummaryData()
        {
            try
            {
                ShowLoader();
                ClearContent();
                // Summary responses reuse GetFlight; the loaders below match
                // LoadPilotPaycheckPageData except that detail1BodyAndSub is not rendered.
                var data = await ServiceHelper.CallService<GetFlight>(lblLinkSummary.Text);
                if (data == null)
                {
                    HideLoader();
                    hasClicked = false;
                    await DisplayAlert("Error", "Something went wrong. Please contact your Administrator!", "OK");
                    return;
                }
                LoadHeader2(data.APIresponse[0].header2);
                LoadHeader3(data.APIresponse[0].header3);
                LoadProgressTracker(data.APIresponse[0].progressTracker);
                LoadMoreDetails(data.APIresponse[0].details);
                LoadMonthlyDetails(data.APIresponse[0].depSummary);
                LoadBaseRate(data.APIresponse[0].startingRateCard);
                LoadBodySub(data.APIresponse[0].part1BodyAndSubs);
                LoadBodySub(data.APIresponse[0].day1Prem);
                LoadBodySub(data.APIresponse[0].month1ExtrasBodyandSubs);
                LoadMonthlyDetails(data.APIresponse[0].month2Summary);
                LoadBaseRate(data.APIresponse[0].arrRateCard);
                LoadBodySub(data.APIresponse[0].day2BodyAndSubs);
                LoadBaseRate(data.APIresponse[0].endOfSeqRateCard);
                LoadBodySub(data.APIresponse[0].endOfFlightPrem);
                LoadBodySub(data.APIresponse[0].month2ExtrasBodyandSubs);
                LoadFooterNote(data.APIresponse[0].footnotes);
                // The loader is hidden and the guard reset only after all sections are appended,
                // so a tap during rendering is still ignored.
                HideLoader();
                hasClicked = false;//reseting button click
            }
            catch (Exception ex)
            {
                HideLoader();
                hasClicked = false;
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// API call to fetch data of Pilot Pay Check tab
        /// </summary>
        private async void LoadPilotPaycheckData()
        {
            try
            {
                ShowLoader();
                ClearContent();
                // lblLinkPilotPayCheck is set only when the tab descriptor had a third tab with a
                // title.
                var data = await ServiceHelper.CallService<GetFlight>(lblLinkPilotPayCheck.Text);
                if (data == null)
                {
                    HideLoader();
                    hasClicked = false;
                    await DisplayAlert("Error", "Something went wrong. Please contact your Administrator!", "OK");
                    return;
                }
                LoadPilotPaycheckPageData(data);
                HideLoader();
                hasClicked = false;//reseting button click
            }
            catch (Exception ex)
            {
                HideLoader();
                hasClicked = false;
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Load Header2
        /// </summary>
        /// <param name="header2"></param>
        private void LoadHeader2(List<LabelText> header2)
        {
            try
            {
                // Header2 is applied unconditionally; like every section loader, any exception is
                // shown here and the remaining sections still load.
                h2CenterText.SetTextAndStyle(header2);
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Load Header3
        /// </summary>
        /// <param name="header3"></param>
        private void LoadHeader3(List<Header3> header3)
        {
            try
            {
                // With header3 data, the side texts come from the first entry and header3Button is
                // taken out of stackMain; without it, header3 itself is removed. Neither is added
                // back later, so a removal lasts for the rest of this page's tab switches.
                if (!header3.IsNullOrEmpty())
                {
                    h3LeftText.SetTextAndStyle(header3[0].leftText);
                    h3RightText.SetTextAndStyle(header3[0].rightText);
                    // FindByName looks the element up by its XAML name in the page's name scope,
                    // which still resolves after an earlier removal.
                    var tripBtn = stackMain.FindByName<StackLayout>("header3Button");
                    stackMain.Children.Remove(tripBtn);
                }
                else
                {
                    var myHeader = stackMain.FindByName<StackLayout>("header3");
                    stackMain.Children.Remove(myHeader);
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Add Progress View
        /// </summary>
        /// <param name="progressTracker"></param>
        private void LoadProgressTracker(List<ProgressTracker> progressTracker)
        {
            try
            {
                // Only the first tracker entry is rendered, as one ProgressBar view.
                if (!progressTracker.IsNullOrEmpty())
                    progressBar.Children.Add(new ProgressBar(progressTracker[0]));
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Add More Details view in view 
        /// </summary>
        /// <param name="details">
        /// Detail from Api response
        /// </param>
        private void LoadMoreDetails(List<SummaryDetails> details)
        {
            try
            {
                // The whole details list goes to one DutyPeriodMoreContent view, unlike the other
                // list loaders, which render only element 0.
                if (!details.IsNullOrEmpty())
                    dutyPeriodMoreContent.Children.Add(new DutyPeriodMoreContent(details));
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Add Monthly Section in view 
        /// </summary>
        /// <param name="details">
        /// Detail from Api response
        /// </param>
        private void LoadMonthlyDetails(List<DepSummary> depSummary)
        {
            try
            {
                // Only depSummary[0] is rendered; page loads call this twice, once for depSummary
                // and once for month2Summary, both appended to dutyPeriodDetail.
                if (!depSummary.IsNullOrEmpty())
                    dutyPeriodDetail.Children.Add(new MonthlyDutySection(depSummary[0]));
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Add Base Rate in view 
        /// </summary>
        /// <param name="details">
        /// Detail from Api response
        /// </param>
        private void LoadBaseRate(List<StartingRateCard> startingRateCard)
        {
            try
            {
                // Only the first rate card is rendered; LoadBodySubWithTab also calls this for
                // each item's rateCard.
                if (!startingRateCard.IsNullOrEmpty())
                    dutyPeriodDetail.Children.Add(new StartingBaseRate(startingRateCard[0]));
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Add Body Sub in view 
        /// </summary>
        /// <param name="details">
        /// Detail from Api response
        /// </param>
        private void LoadBodySub(BodyAndSubs BodyAndSubs)
        {
            try
            {
                // Adds one DutyPeriodCell per BodyItem in list order; a null BodyAndSubs adds
                // nothing, while a null BodyItem list throws and is reported by the catch.
                if (BodyAndSubs != null)
                {
                    foreach (var item in BodyAndSubs.BodyItem)
                    {
                        dutyPeriodDetail.Children.Add(new DutyPeriodCell(item));
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Each item may contribute a rate card followed by a cell, so cards and cells alternate in
        /// dutyPeriodDetail in item order.
        /// </summary>
        private void LoadBodySubWithTab(BodyAndSubWithTab bodyAndSubs)
        {
            try
            {
                if (bodyAndSubs != null)
                {
                    foreach (var item in bodyAndSubs.BodyItem)
                    {
                        if (item.rateCard != null)
                        {
                            LoadBaseRate(item.rateCard);
                        }
                        if (item.bodySubs != null)
                        {
                            // Only the first inner entry of the first bodySubs entry becomes a
                            // cell. The try encloses the whole foreach, so an exception on one
                            // item also skips the remaining items.
                            dutyPeriodDetail.Children.Add(new DutyPeriodCell(item.bodySubs.FirstOrDefault().bodySubs.FirstOrDefault()));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Add Footer Note in view 
        /// </summary>
        /// <param name="details">
        /// Detail from Api response
        /// </param>
        private void LoadFooterNote(List<Footnote> footnotes)
        {
            try
            {
                // All footnotes go to a single FooterView in footerView.
                if (!footnotes.IsNullOrEmpty())
                    footerView.Children.Add(new FooterView(footnotes));
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Navigate to previous page
        /// </summary>
        private async void Back_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Pops this page, animated, from the navigation stack it was pushed on.
                await Navigation.PopAsync(true);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Switching the tab to Summary
        /// </summary>
        private async void btnSummary_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The guard drops taps while a load runs; LoadSummaryData resets it on each exit
                // path, so the next tap takes effect only after the response has been rendered or
                // has failed.
                if (!hasClicked)
                {
                    hasClicked = true;
                    // The active tab gets WhiteBackgroundColor and ActiveTabTextColor, the other
                    // two get BlueThemeColor and InActiveTabTextColor; each resource is read by
                    // key, converted to a string and parsed as hex.
                    btnSchedule.BackgroundColor = Color.FromHex(Convert.ToString(Application.Current.Resources["BlueThemeColor"]));
                    btnSchedule.TextColor = Color.FromHex(Convert.ToString(Application.Current.Resources["InActiveTabTextColor"]));
                    btnPilotPayCheck.BackgroundColor = Color.FromHex(Convert.ToString(Application.Current.Resources["BlueThemeColor"]));
                    btnPilotPayCheck.TextColor = Color.FromHex(Convert.ToString(Application.Current.Resources["InActiveTabTextColor"]));
                    btnSummary.BackgroundColor = Color.FromHex(Convert.ToString(Application.Current.Resources["WhiteBackgroundColor"]));
                    btnSummary.TextColor = Color.FromHex(Convert.ToString(Application.Current.Resources["ActiveTabTextColor"]));
                    // LoadSummaryData is async void and not awaited, so this handler returns at
                    // once while the load continues.
                    LoadSummaryData();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Switching the tab to Schedule
        /// </summary>
        private async void btnSchedule_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Same guard as the summary handler; LoadScheduledData resets it when its load
                // ends.
                if (!hasClicked)
                {
                    hasClicked = true;
                    btnSummary.BackgroundColor = Color.FromHex(Convert.ToString(Application.Current.Resources["BlueThemeColor"]));
                    btnSummary.TextColor = Color.FromHex(Convert.ToString(Application.Current.Resources["InActiveTabTextColor"]));
                    btnPilotPayCheck.BackgroundColor = Color.FromHex(Convert.ToString(Application.Current.Resources["BlueThemeColor"]));
                    btnPilotPayCheck.TextColor = Color.FromHex(Convert.ToString(Application.Current.Resources["InActiveTabTextColor"]));
                    btnSchedule.BackgroundColor = Color.FromHex(Convert.ToString(Application.Current.Resources["WhiteBackgroundColor"]));
                    btnSchedule.TextColor = Color.FromHex(Convert.ToString(Application.Current.Resources["ActiveTabTextColor"]));
                    // Not awaited; the schedule load clears the containers and then renders the
                    // schedule layout on its own.
                    LoadScheduledData();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Pilot paycheck tab: follows the same guard and coloring steps as the other two handlers
        /// and loads from lblLinkPilotPayCheck.
        /// </summary>
        private async void BtnPilotPayCheck_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!hasClicked)
                {
                    hasClicked = true;
                    btnSummary.BackgroundColor = Color.FromHex(Convert.ToString(Application.Current.Resources["BlueThemeColor"]));
                    btnSummary.TextColor = Color.FromHex(Convert.ToString(Application.Current.Resources["InActiveTabTextColor"]));
                    btnSchedule.BackgroundColor = Color.FromHex(Convert.ToString(Application.Current.Resources["BlueThemeColor"]));
                    btnSchedule.TextColor = Color.FromHex(Convert.ToString(Application.Current.Resources["InActiveTabTextColor"]));
                    btnPilotPayCheck.BackgroundColor = Color.FromHex(Convert.ToString(Application.Current.Resources["WhiteBackgroundColor"]));
                    btnPilotPayCheck.TextColor = Color.FromHex(Convert.ToString(Application.Current.Resources["ActiveTabTextColor"]));
                    // Not awaited; LoadPilotPaycheckData resets hasClicked on success, null result
                    // or exception.
                    LoadPilotPaycheckData();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }
    }
}
