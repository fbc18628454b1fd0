/*
 * Fetches one GetFlight record from a service and builds a detail page from it, with a loading
 * spinner shown while the request runs. Both constructors hide the navigation bar, turn on the iOS
 * safe area and start GetData without awaiting it, so the page appears before any data does.
 * GetData picks a service endpoint from the page type, or takes a ready-made url, and hands the
 * result to LoadData. LoadData reads only the first APIresponse entry and passes each section to a
 * loader that appends a view to one of the page's containers. Every method catches its own
 * exceptions and shows them in an alert, so one failing section does not stop the sections after
 * it.
 */
using ObneDex.Constants;
using ObneDex.Helper;
using ObneDex.ServiceDeserializer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

using System;
using System.Collections.Generic;
using System.Linq;

namespace ObneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeqLegDetails : ContentPage
    {
        public static int test;
        /// <summary>
        /// seqLegID and month are passed through to the service call; type selects the endpoint.
        /// </summary>
        public SeqLegDetails(string seqLegID, string month,PageTypes type)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

            try
            {
                // GetData returns at its first await, so this constructor finishes before the
                // service answers, and later failures are reported inside GetData.
                GetData(seqLegID, month, type);
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// url is a complete service address, used as is instead of an endpoint chosen by page
        /// type.
        /// </summary>
        public SeqLegDetails(string url)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            InitializeComponent();

            try
            {
                GetData(url);
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Maps each PageTypes value to its ServiceConstants endpoint and calls it with the ID and
        /// month. A type that matches no branch leaves GetFlightData null, which LoadData reports
        /// as a generic error.
        /// </summary>
        private async void GetData(string seqLegID, string month, PageTypes type)
        {
            try
            {
                ShowLoader();

                GetFlight GetFlightData = null;

                // PilotMonthList is the only branch that sends seqLegID without month; every other
                // branch sends both values.
                if(PageTypes.Flight == type)
                    GetFlightData = await ServiceHelper.CallService<GetFlight>(ServiceConstants.GetFlightDetails, seqLegID, month);
                else if (PageTypes.DutyPeriod == type)
                    GetFlightData = await ServiceHelper.CallService<GetFlight>(ServiceConstants.GetDutyPeriod, seqLegID, month);
                else if(PageTypes.DutyPeriodSupp == type)
                    GetFlightData = await ServiceHelper.CallService<GetFlight>(ServiceConstants.GetDutyPeriodSupp, seqLegID, month);
                else if(PageTypes.GetSequence == type)
                    GetFlightData = await ServiceHelper.CallService<GetFlight>(ServiceConstants.GetSequence, seqLegID, month);
                else if (PageTypes.GetSequenceSupp == type)
                    GetFlightData = await ServiceHelper.CallService<GetFlight>(ServiceConstants.GetSequenceSupp, seqLegID, month);
                else if (PageTypes.RoSequence == type)
                    GetFlightData = await ServiceHelper.CallService<GetFlight>(ServiceConstants.RoSequence, seqLegID, month);
                else if (PageTypes.RoSequenceSupp == type)
                    GetFlightData = await ServiceHelper.CallService<GetFlight>(ServiceConstants.RoSequenceSupp, seqLegID, month);
                else if (PageTypes.GuaranteeDutyPeriods == type)
                    GetFlightData = await ServiceHelper.CallService<GetFlight>(ServiceConstants.GuaranteeDutyPeriods, seqLegID, month);
                else if (PageTypes.GuaranteeGTime == type)
                    GetFlightData = await ServiceHelper.CallService<GetFlight>(ServiceConstants.GuaranteeGTime, seqLegID, month);
                else if (PageTypes.GuaranteeFTime == type)
                    GetFlightData = await ServiceHelper.CallService<GetFlight>(ServiceConstants.GuaranteeFTime, seqLegID, month);
                else if (PageTypes.HybridROSequence == type)
                    GetFlightData = await ServiceHelper.CallService<GetFlight>(ServiceConstants.HybridROSequence, seqLegID, month);
                else if (PageTypes.HybridSequence == type)
                    GetFlightData = await ServiceHelper.CallService<GetFlight>(ServiceConstants.HybridSequence, seqLegID, month);
                else if (PageTypes.PilotMonthList == type)
                    GetFlightData = await ServiceHelper.CallService<GetFlight>(ServiceConstants.PilotMonthList, seqLegID);
                else if (PageTypes.TrainingMealsNoTax == type)
                    GetFlightData = await ServiceHelper.CallService<GetFlight>(ServiceConstants.TrainingMealsNoTax, seqLegID, month);
                else if (PageTypes.TrainingMealsTax == type)
                    GetFlightData = await ServiceHelper.CallService<GetFlight>(ServiceConstants.TrainingMealsTax, seqLegID, month);

                // A null result is passed on here rather than checked, because LoadData wires the
                // back button before it tests for null.
                LoadData(GetFlightData);

                // Hidden here on success, and in the catch below when the call or LoadData throws.
                HideLoader();
            }
            catch (Exception ex)
            {
                // Hiding the spinner before the alert keeps it from staying on screen after a
                // failed request.
                HideLoader();
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Same flow as the typed overload, but the request goes to the given url.
        /// </summary>
        private async void GetData(string url)
        {
            try
            {
                ShowLoader();

                GetFlight GetFlightData = await ServiceHelper.CallService<GetFlight>(url);

                LoadData(GetFlightData);

                HideLoader();
            }
            catch (Exception ex)
            {
                HideLoader();
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Keeps no reference to the indicator it creates. HideLoader finds it again by type, so
        /// the two methods must be called in pairs.
        /// </summary>
        private void ShowLoader()
        {
            try
            {
                var activityIndicator = new ActivityIndicator
                {
                    Color = Color.LightSlateGray,
                    IsRunning = true,
                    IsVisible = true,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    FlowDirection = FlowDirection.LeftToRight,
                    InputTransparent = false,
                };

                // Appended at the end of stackMain's children, after the content already defined
                // in XAML.
                stackMain.Children.Add(activityIndicator);

            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Removes only the first ActivityIndicator among stackMain's children. If ShowLoader ran
        /// twice before this call, one spinner would remain.
        /// </summary>
        private void HideLoader()
        {
            try
            {
                var activityIndicator = stackMain.Children.OfType<ActivityIndicator>();
                stackMain.Children.Remove(activityIndicator.FirstOrDefault());
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }

        }


        /// <summary>
        /// Builds every section of the page from one response. Sections in dutyPeriodDetail appear
        /// in the order they are loaded below.
        /// </summary>
        private void LoadData(GetFlight data)
        {
            try
            {
                // The back gesture is attached before the null check, so the user can still leave
                // the page when no data arrives.
                var navBackTab = new TapGestureRecognizer();
                navBackTab.Tapped += Back_Clicked;
                backImage.GestureRecognizers.Add(navBackTab);

                // Reached when the service returns nothing or when GetData matched no page type.
                if (data == null)
                {
                    DisplayAlert("Error", "Something went wrong. Please contact your Administrator!", "OK");
                    return;
                }

                // Only APIresponse[0] is read. A null or empty APIresponse throws here, and the
                // catch below then skips every section.
                LoadHeader2(data.APIresponse[0].header2);

                LoadHeader3(data.APIresponse[0].header3);

                LoadProgressTracker(data.APIresponse[0].progressTracker);

                LoadMoreDetails(data.APIresponse[0].details);

                // The LoadBodySub, LoadMonthlyDetails and LoadBaseRate calls all append to
                // dutyPeriodDetail, so this sequence sets the vertical order on screen. For
                // example, the departure summary comes before the starting rate card, and the
                // end-of-sequence rate card comes near the end. Null or empty sections are skipped
                // by each loader.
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

                // Footnotes go into their own container, footerView, so their position does not
                // depend on the order above.
                LoadFooterNote(data.APIresponse[0].footnotes);
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Unlike the other loaders, this passes the list to StyleHelper without an empty check, so
        /// StyleHelper receives null or empty lists as they are.
        /// </summary>
        private void LoadHeader2(List<LabelText> header2)
        {
            try
            {
                StyleHelper.SetTextAndStyle(h2CenterText, header2);
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Only the first Header3 entry is used: its left and right texts fill the two header
        /// labels.
        /// </summary>
        private void LoadHeader3(List<Header3> header3)
        {
            try
            {
                if (!ListHelper.IsNullOrEmpty(header3))
                {
                    StyleHelper.SetTextAndStyle(h3LeftText, header3[0].leftText);
                    StyleHelper.SetTextAndStyle(h3RightText, header3[0].rightText);
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Builds a single ProgressBar from the first tracker entry. Any further entries are
        /// ignored.
        /// </summary>
        private void LoadProgressTracker(List<ProgressTracker> progressTracker)
        {
            try
            {
                if (!ListHelper.IsNullOrEmpty(progressTracker))
                {
                    progressBar.Children.Add(new ProgressBar(progressTracker[0]));
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// The whole list goes to one DutyPeriodMoreContent view, which renders all of the entries.
        /// </summary>
        private void LoadMoreDetails(List<SummaryDetails> details)
        {
            try
            {
                if(!ListHelper.IsNullOrEmpty(details))
                {
                    dutyPeriodMoreContent.Children.Add(new DutyPeriodMoreContent(details));
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Uses only the first DepSummary entry. Each call appends a new MonthlyDutySection, so
        /// this method runs for both the departure summary and the month-two summary.
        /// </summary>
        private void LoadMonthlyDetails(List<DepSummary> depSummary)
        {
            try
            {
                if (!ListHelper.IsNullOrEmpty(depSummary))
                {
                    dutyPeriodDetail.Children.Add(new MonthlyDutySection(depSummary[0]));
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Uses only the first rate card in the list. The same method serves the starting, arrival
        /// and end-of-sequence cards.
        /// </summary>
        private void LoadBaseRate(List<StartingRateCard> startingRateCard)
        {
            try
            {
                if(!ListHelper.IsNullOrEmpty(startingRateCard))
                {
                    dutyPeriodDetail.Children.Add(new StartingBaseRate(startingRateCard[0]));
                }
            }
            catch(Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Adds one DutyPeriodCell per BodyItem entry, in list order. A null BodyItem throws in the
        /// foreach and is shown as an alert.
        /// </summary>
        private void LoadBodySub(BodyAndSubs BodyAndSubs)
        {
            try
            {
                if (BodyAndSubs != null)
                {
                    foreach (var item in BodyAndSubs.BodyItem)
                    {
                        // If a cell constructor throws partway through, the cells already added
                        // for this section stay on the page.
                        dutyPeriodDetail.Children.Add(new DutyPeriodCell(item));
                    }
                }
            }
            catch(Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// All footnotes are rendered together by one FooterView.
        /// </summary>
        private void LoadFooterNote(List<Footnote> footnotes)
        {
            try
            {
                if(!ListHelper.IsNullOrEmpty(footnotes))
                {
                    footerView.Children.Add(new FooterView(footnotes));
                }
            }
            catch(Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Pops this page with animation. It is wired to backImage by LoadData, not in XAML.
        /// </summary>
        private async void Back_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopAsync(true);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }
    }
}
