/*
 * Builds one row of a sub-section from the first entry of a BodySub. The main constructor sizes
 * the row, fills up to three title lines, picks an icon, fills or drops the earned and projected
 * columns, and stores a link, removing XAML children that have no data. A title text containing
 * the marker "clockIcon" is split across two labels in the same stack. A tap runs
 * OnDutyPeriodClick, which uses the stored link text to decide whether to push a detail page and
 * which one, after walking up the parent chain to a TransitionNavigationPage to set its slide
 * transition.
 */
using ObneDex.Constants;
using ObneDex.Controls;
using ObneDex.Helper;
using ObneDex.Renderer;
using ObneDex.ServiceDeserializer;
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ObneDex.Models;

namespace ObneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubSectionOfSubSection : ContentView
    {
        /// <summary>
        /// Set by the two constructors that take it; when true, the projected column is hidden so
        /// that only earned values show.
        /// </summary>
        bool IsOnlyForEarnedData;

        /// <summary>
        /// Only loads the XAML: no data is bound and no children are removed.
        /// </summary>
        public SubSectionOfSubSection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the XAML without row data; only the projected column's visibility depends on the
        /// flag.
        /// </summary>
        public SubSectionOfSubSection(bool onlyForEarnedData)
        {
            InitializeComponent();
            IsOnlyForEarnedData = onlyForEarnedData;

            if (IsOnlyForEarnedData)
                baseSectionProjected.IsVisible = false;
        }

        /// <summary>
        /// Every value comes from the first entry of bodySub.bodySubs, and later entries are
        /// ignored. index is the row's position, and only row 0 keeps its arrow.
        /// </summary>
        public SubSectionOfSubSection(bool onlyForEarnedData, BodySub bodySub, int index)
        {
            try
            {
                InitializeComponent();
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    titles.WidthRequest = 175;
                }
                // Height depends on the title count and the first title's length. For example,
                // three titles on Android whose first text has 24 characters give 180, a first
                // text of 10 characters gives 110, and two titles give 72.
                if (bodySub.bodySubs.FirstOrDefault()?.title.Count > 2)
                {
                    if (bodySub.bodySubs.FirstOrDefault()?.title?.FirstOrDefault().text?.Length > 17)
                        this.subSectionDetail.HeightRequest = Device.RuntimePlatform == "iOS" ? 230 : 180;
                    else
                        this.subSectionDetail.HeightRequest = 110;
                }
                else
                {
                    this.subSectionDetail.HeightRequest = 72;
                }

                IsOnlyForEarnedData = onlyForEarnedData;

                if (IsOnlyForEarnedData)
                    baseSectionProjected.IsVisible = false;

                if (index != 0)
                    SubSectionArrow.IsVisible = false;

                //__________ title-1 section 
                baseSectionTitle.SetTextAndStyle(bodySub.bodySubs.FirstOrDefault()?.title?.FirstOrDefault());

                // Splitting on the marker puts the text before it in baseSectionTitle and the text
                // after it in baseSectionTitle2. For example, "08:00clockIcon09:30" becomes
                // "08:00" and "09:30".
                if (bodySub.bodySubs.FirstOrDefault()?.title?.FirstOrDefault().text?.Contains("clockIcon") == true)
                {
                    string[] splited = bodySub.bodySubs.FirstOrDefault()?.title?.FirstOrDefault().text.Split(new[] { "clockIcon" }, StringSplitOptions.None);
                    if (splited.Count() > 1)
                    {
                        // The second label takes its style from the whole title list, and its text
                        // is then overwritten with the part after the marker.
                        baseSectionTitle2.SetTextAndStyle(bodySub.bodySubs.FirstOrDefault()?.title);
                        baseSectionTitle.Text = splited[0];
                        baseSectionTitle2.Text = splited[1];
                    }
                    else
                    {
                        stkTitle1.Children.RemoveAt(2);
                    }                    
                }
                else
                {
                    // Children are removed at index 2 first and then at index 1, so the second
                    // removal still targets the original child at index 1.
                    stkTitle1.Children.RemoveAt(2);
                    stkTitle1.Children.RemoveAt(1);
                }

                //__________ title-2 section 

                if (bodySub.bodySubs.FirstOrDefault()?.title.Count > 2 && !String.IsNullOrEmpty(bodySub.bodySubs.FirstOrDefault()?.title[2].text))
                {
                    // Both labels get the style of title[2] before any split, so each half shown
                    // is styled alike.
                    thirdTitle.SetTextAndStyle(bodySub.bodySubs.FirstOrDefault()?.title[2]);
                    thirdTitle2.SetTextAndStyle(bodySub.bodySubs.FirstOrDefault()?.title[2]);
                    thirdTitle.IsVisible = true;

                    if (bodySub.bodySubs.FirstOrDefault()?.title[2].text?.Contains("clockIcon") == true)
                    {
                        string[] splited = bodySub.bodySubs.FirstOrDefault()?.title[2].text.Split(new[] { "clockIcon" }, StringSplitOptions.None);
                        if (splited.Count() > 1)
                        {
                            thirdTitle.SetTextAndStyle(bodySub.bodySubs.FirstOrDefault()?.title[2]);
                            // A marker at the very start, as in "clockIcon09:30", leaves an empty
                            // first part, so the first child is dropped instead of being shown
                            // blank.
                            if (String.IsNullOrEmpty(splited[0]))
                                this.stkTitle3.Children.RemoveAt(0);
                            else
                                thirdTitle.Text = splited[0];

                            // Removed by name, since removing index 0 above leaves only two children.
                            if (String.IsNullOrEmpty(splited[1]))
                                this.stkTitle3.Children.Remove(thirdTitle2);
                            else
                                thirdTitle2.Text = splited[1];
                        }
                        else
                        {
                            this.stkTitle3.Children.RemoveAt(2);
                        }
                    }
                    else
                    {
                        this.stkTitle3.Children.RemoveAt(2);
                        this.stkTitle3.Children.RemoveAt(1);
                    }
                }
                else
                {
                    // This block runs before the sub-title block's titles.Children.RemoveAt(1).
                    // When both lines are missing, the child at index 2 therefore goes first, and
                    // index 1 still points at the sub-title row.
                    titles.Children.RemoveAt(2);
                }

                //__________ sub-title section 
                if (bodySub.bodySubs.FirstOrDefault()?.title.Count > 1 && !String.IsNullOrEmpty(bodySub.bodySubs.FirstOrDefault()?.title[1].text))
                {
                    subTitle.SetTextAndStyle(bodySub.bodySubs.FirstOrDefault()?.title[1]);
                    subTitle2.SetTextAndStyle(bodySub.bodySubs.FirstOrDefault()?.title[1]);
                    subTitle.IsVisible = true;

                    if (bodySub.bodySubs.FirstOrDefault()?.title[1].text?.Contains("clockIcon") == true)
                    {
                        string[] splited = bodySub.bodySubs.FirstOrDefault()?.title[1].text.Split(new[] { "clockIcon" }, StringSplitOptions.None);
                        if (splited.Count() > 1)
                        {
                            // Same split rule as the first title: the part before the marker goes
                            // in subTitle and the part after it goes in subTitle2.
                            subTitle.SetTextAndStyle(bodySub.bodySubs.FirstOrDefault()?.title[1]);
                            subTitle.Text = splited[0];
                            subTitle2.Text = splited[1];
                        }
                        else
                        {
                            stkTitle2.Children.RemoveAt(2);
                        }
                    }
                    else
                    {
                        stkTitle2.Children.RemoveAt(2);
                        stkTitle2.Children.RemoveAt(1);
                    }
                }
                else
                {
                    titles.Children.RemoveAt(1);
                }

                //__________ icon src section 
                if (ObneDexConstants.OverlayImageList.Contains(bodySub.bodySubs.FirstOrDefault()?.icon))
                {
                    iconSrcOverlay.Source = bodySub.bodySubs.FirstOrDefault()?.icon;
                    iconSrcOverlay.IsVisible = true;
                    iconSrc.IsVisible = false;
                }
                else
                {
                    iconSrc.Source = bodySub.bodySubs.FirstOrDefault()?.icon;
                    iconSrc.IsVisible = true;
                    iconSrcOverlay.IsVisible = false;
                }

                //__________ section EARNED
                if (bodySub.bodySubs.FirstOrDefault()?.columns?.FirstOrDefault()?.col1 == null)
                {
                    StackLayout subSecEarned = (StackLayout)subSectionDetail.FindByName("baseSectionEarned");
                    subSectionDetail.Children.Remove(subSecEarned);
                }
                else
                {
                    baseSectionEarnedAmt.SetTextAndStyle(bodySub.bodySubs.FirstOrDefault()?.columns?.FirstOrDefault()?.col1?.FirstOrDefault()?.line1);
                    baseSectionEarnedTime.SetTextAndStyle(bodySub.bodySubs.FirstOrDefault()?.columns?.FirstOrDefault()?.col1?.FirstOrDefault()?.line2);
                }

                //__________ section PROJECTED
                if (bodySub.bodySubs.FirstOrDefault()?.columns?.FirstOrDefault()?.col2 == null)
                {
                    StackLayout subSecProjected = (StackLayout)subSectionDetail.FindByName("baseSectionProjected");
                    subSectionDetail.Children.Remove(subSecProjected);
                }
                else
                {
                    baseSectionProjectedAmt.SetTextAndStyle(bodySub.bodySubs.FirstOrDefault()?.columns?.FirstOrDefault()?.col2?.FirstOrDefault()?.line1);
                    baseSectionProjectedTime.SetTextAndStyle(bodySub.bodySubs.FirstOrDefault()?.columns?.FirstOrDefault()?.col2?.FirstOrDefault()?.line2);
                }

                // The link text stored here is what OnDutyPeriodClick checks later. Clearing it
                // makes a tap on the row do nothing.
                if (!String.IsNullOrEmpty(bodySub.bodySubs.FirstOrDefault()?.link))
                {
                    iconNavRight.Source = "IconNavRight";
                    linkToNextPage.Text = bodySub.bodySubs.FirstOrDefault()?.link;
                }
                else
                {
                    iconNavRight.Source = "";
                    linkToNextPage.Text = string.Empty;
                }

                // A second pass over every title entry. An entry that is empty or holds the
                // literal text "(null)" removes its label and its whole stack, but only positions
                // 0, 1 and 2 have matching stacks.
                int i = 0;
                while (i < bodySub.bodySubs.FirstOrDefault()?.title.Count)
                {
                    if (String.IsNullOrEmpty(bodySub.bodySubs.FirstOrDefault()?.title[i]?.text) || bodySub.bodySubs.FirstOrDefault()?.title[i].text == "(null)")
                    {
                        if (i == 0)
                        {
                            stkTitle1.Children.Remove(baseSectionTitle);
                            var parent = (StackLayout)stkTitle1.Parent;
                            // The null check covers a stack that has no parent, such as one
                            // already taken out of its layout earlier in this constructor.
                            if (parent != null)
                                parent.Children.Remove(stkTitle1);
                        }
                        if (i == 1)
                        {
                            stkTitle2.Children.Remove(subTitle);
                            var parent = (StackLayout)stkTitle2.Parent;
                            if (parent != null)
                                parent.Children.Remove(stkTitle2);
                        }
                        if (i == 2)
                        {
                            stkTitle3.Children.Remove(thirdTitle);
                            var parent = (StackLayout)stkTitle3.Parent;
                            if (parent != null)
                                parent.Children.Remove(stkTitle3);
                        }
                    }

                    i++;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


		/// <summary>
		/// Taps are ignored unless the constructor stored a non-empty link.
		/// </summary>
		void OnDutyPeriodClick(object sender, EventArgs e)
		{
			if (!String.IsNullOrEmpty(linkToNextPage.Text))
			{
                pushNewPage();
			}
		}

        /// <summary>
        /// If no TransitionNavigationPage is found above this view, nothing is pushed. The
        /// slide-from-right transition is set on that page before the push.
        /// </summary>
        private async void pushNewPage()
        {
            var transitionType = TransitionType.SlideFromRight;
            var transitionNavigationPage = getTransitionNavigationPage(this.Parent) as TransitionNavigationPage;

            if (transitionNavigationPage != null)
            {
                transitionNavigationPage.TransitionType = transitionType;

                // A link containing "GET_Summary_Item" opens the tabbed details page with true as
                // its second argument; any other link opens SeqLegDetails. Both receive the link
                // text.
                if (linkToNextPage.Text.Contains("GET_Summary_Item"))
                {
                    await Navigation.PushAsync(new SeqLegDetailsWithTab(linkToNextPage.Text, true));
                }
                else
                    await Navigation.PushAsync(new SeqLegDetails(linkToNextPage.Text));
            }
        }

        /// <summary>
        /// Recursively returns the nearest ancestor of the element passed in that is a
        /// TransitionNavigationPage, or null when the parent chain ends. Only ancestors are
        /// checked, not the element itself.
        /// </summary>
        private Element getTransitionNavigationPage(Element currentObj)
        {
            if (currentObj?.Parent == null)
                return null;

            if (!(currentObj.Parent is TransitionNavigationPage))
                return getTransitionNavigationPage(currentObj.Parent);

            return currentObj.Parent;
        }
    }
}
