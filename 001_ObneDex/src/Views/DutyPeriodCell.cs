/*
 * Builds one expandable row of a duty-period list from a deserialized BodyItem or Body. It picks
 * an icon view, fills up to three title labels and two value columns, and removes the views the
 * data leaves empty. A BodyItem row also adds one SubSectionOfSubSection per nested entry and adds
 * their heights into sectionHeight, which OnSpecialInst later uses to animate them open or closed.
 * When the data carries a link, the right arrow is shown and a tap pushes a page chosen by text in
 * the link, through the nearest TransitionNavigationPage ancestor.
 */
using System;
using System.Linq;
using ObneDex.Controls;
using ObneDex.Helper;
using ObneDex.Renderer;
using Xamarin.Forms;

namespace ObneDex.Views
{
    public partial class DutyPeriodCell : ContentView
    {
        bool IsOnlyForEarnedData;
        bool gotTheHeight;
        /// <summary>
        /// Total height the sub-sections take when expanded, summed per sub-item in the BodyItem
        /// constructor; it stays 0 for the other constructors.
        /// </summary>
        double sectionHeight;
        public DutyPeriodCell()
        {
            InitializeComponent();
            // Adds a single sub-section built with the flag true, with no data item or index.
            DutyPeriodSubSections.Children.Add(new SubSectionOfSubSection(true));
        }

        public DutyPeriodCell(ServiceDeserializer.BodyItem bodyItem)
        {
            try
            {
                InitializeComponent();

                // Three or more title lines need the taller row: for example, 3 titles give 100,
                // while 1 or 2 titles (or a null list) give 65.
                if (bodyItem.title?.Count > 2)
                    stackDutyPeriodCell.HeightRequest = 100;
                else
                    stackDutyPeriodCell.HeightRequest = 65;

                // Icons named in OverlayImageList go to the overlay image view; any other icon
                // goes to the plain one, and the unused view is hidden.
                if (Constants.ObneDexConstants.OverlayImageList.Contains(bodyItem.icon))
                {
                    iconSrcOverlay.Source = bodyItem.icon;
                    iconSrcOverlay.IsVisible = true;
                    iconSrc.IsVisible = false;
                }
                else
                {
                    iconSrc.Source = bodyItem.icon;
                    iconSrc.IsVisible = true;
                    iconSrcOverlay.IsVisible = false;
                }

                // For this icon the separator line is moved from above the sub-items to below
                // them.
                if (bodyItem.icon == "sitTimeIcon")
                {
                    lineAboveSubItems.IsVisible = false;
                    lineBelowSubItems.IsVisible = true;
                }

                StyleHelper.SetTextAndStyle(title, bodyItem.title?.FirstOrDefault());

                // The third title is handled before the second because both branches remove
                // children by index. Removing index 1 first would shift the third title down to
                // index 1, and the later index-2 check would then hit the wrong child.
                if (bodyItem.title?.Count > 2 && !String.IsNullOrEmpty(bodyItem.title[2].text))
                {
                    StyleHelper.SetTextAndStyle(thirdTitle, bodyItem.title[2]);
                    thirdTitle.IsVisible = true;
                }
                else if (titles.Children.Count > 2)
                {
                    titles.Children.RemoveAt(2);
                }

                if (bodyItem.title?.Count > 1 && !String.IsNullOrEmpty(bodyItem.title[1].text))
                {
                    StyleHelper.SetTextAndStyle(subTitle, bodyItem.title[1]);
                    subTitle.IsVisible = true;
                }
                else if (titles.Children.Count > 1)
                {
                    titles.Children.RemoveAt(1);
                }

                // A non-empty link marks this row as a navigation row. linkToNextPage keeps the
                // link text for pushNewPage, and the visible right arrow is what OnSpecialInst
                // checks to decide between navigating and expanding.
                if (!String.IsNullOrEmpty(bodyItem.link))
                {
                    imgArrowRight.IsVisible = true;
                    imgArrow.IsVisible = false;
                    linkToNextPage.Text = bodyItem.link;
                }
                else
                {
                    imgArrowRight.IsVisible = false;
                    imgArrow.IsVisible = true;
                    linkToNextPage.Text = string.Empty;
                }

                // A null or empty columns list counts as a missing col1. The col1 stack is taken
                // out of the layout, and the titles widen to fill the row.
                if (bodyItem.columns?.FirstOrDefault()?.col1 == null)
                {
                    var spRemove = this.stackDutyPeriodCell.FindByName<StackLayout>("col1");
                    this.stackDutyPeriodCell.Children.Remove(spRemove);

                    this.titles.WidthRequest = 310;
                }
                else
                {
                    StyleHelper.SetTextAndStyle(earnedAmt, bodyItem.columns?.FirstOrDefault()?.col1.FirstOrDefault()?.line1);
                    StyleHelper.SetTextAndStyle(earnedTime, bodyItem.columns?.FirstOrDefault()?.col1.FirstOrDefault()?.line2);
                }

                // Width outcomes: with neither column, titles get 310. With only col1, titles get
                // 240 and col1 gets 100 on iOS, or 222 and 88 on other platforms. With col2
                // present, no widths are set here.
                if (bodyItem.columns?.FirstOrDefault()?.col2 == null)
                {
                    var spRemove = this.stackDutyPeriodCell.FindByName<StackLayout>("col2");
                    this.stackDutyPeriodCell.Children.Remove(spRemove);

                    // FindByName is used again here because col1 may have been removed from the
                    // row just above.
                    if (this.stackDutyPeriodCell.FindByName<StackLayout>("col1") != null)
                    {
                        this.titles.WidthRequest = (Device.RuntimePlatform == Device.iOS) ? 240 : 222;
                        this.col1.WidthRequest = (Device.RuntimePlatform == Device.iOS) ? 100 : 88;
                    }
                    else
                    {
                        this.titles.WidthRequest = 310;
                    }
                }
                else
                {
                    StyleHelper.SetTextAndStyle(projectedAmt, bodyItem.columns?.FirstOrDefault()?.col2.FirstOrDefault()?.line1);
                    StyleHelper.SetTextAndStyle(projectedTime, bodyItem.columns?.FirstOrDefault()?.col2.FirstOrDefault()?.line2);
                }

                if (!ListHelper.IsNullOrEmpty(bodyItem.bodySubs))
                {
                    // Each sub-item gets its index and adds 100 to sectionHeight if its first
                    // nested entry has more than two titles, and 72 otherwise. A missing nested
                    // entry makes the comparison false, so it also adds 72. For example, sub-items
                    // with 3 and 1 titles give 172.
                    for (int i = 0; i < bodyItem.bodySubs.Count; i++)
                    {
                        DutyPeriodSubSections.Children.Add(new SubSectionOfSubSection(false, bodyItem.bodySubs[i], i));
                        sectionHeight = sectionHeight + (bodyItem.bodySubs[i].bodySubs.FirstOrDefault()?.title.Count > 2 ? 100 : 72);
                    }
                }
                else
                {
                    // With no sub-items the arrow image is cleared, which OnSpecialInst reads as
                    // "nothing to expand".
                    imgArrow.Source = string.Empty;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Same layout steps as the BodyItem constructor, but no sub-sections are added and no
        /// widths are adjusted when columns are missing.
        /// </summary>
        public DutyPeriodCell(ServiceDeserializer.Body bodyItem)
        {
            try
            {
                InitializeComponent();

                if (bodyItem.title?.Count > 2)
                    stackDutyPeriodCell.HeightRequest = 100;
                else
                    stackDutyPeriodCell.HeightRequest = 65;

                if (Constants.ObneDexConstants.OverlayImageList.Contains(bodyItem.icon))
                {
                    iconSrcOverlay.Source = bodyItem.icon;
                    iconSrcOverlay.IsVisible = true;
                    iconSrc.IsVisible = false;
                }
                else
                {
                    iconSrc.Source = bodyItem.icon;
                    iconSrc.IsVisible = true;
                    iconSrcOverlay.IsVisible = false;
                }

                if (bodyItem.icon == "sitTimeIcon")
                {
                    lineAboveSubItems.IsVisible = false;
                    lineBelowSubItems.IsVisible = true;
                }

                StyleHelper.SetTextAndStyle(title, bodyItem.title?.FirstOrDefault());

                if (bodyItem.title?.Count > 2 && !String.IsNullOrEmpty(bodyItem.title[2].text))
                {
                    StyleHelper.SetTextAndStyle(thirdTitle, bodyItem.title[2]);
                    thirdTitle.IsVisible = true;
                }
                else if (titles.Children.Count > 2)
                {
                    titles.Children.RemoveAt(2);
                }

                if (bodyItem.title?.Count > 1 && !String.IsNullOrEmpty(bodyItem.title[1].text))
                {
                    StyleHelper.SetTextAndStyle(subTitle, bodyItem.title[1]);
                    subTitle.IsVisible = true;
                }
                else if (titles.Children.Count > 1)
                {
                    titles.Children.RemoveAt(1);
                }

                if (!String.IsNullOrEmpty(bodyItem.link))
                {
                    imgArrowRight.IsVisible = true;
                    imgArrow.IsVisible = false;
                    linkToNextPage.Text = bodyItem.link;
                }
                else
                {
                    imgArrowRight.IsVisible = false;
                    imgArrow.IsVisible = true;
                    // Unlike the BodyItem constructor, a row without a link always gets its arrow
                    // image cleared here, so tapping it does nothing.
                    imgArrow.Source = string.Empty;
                    linkToNextPage.Text = string.Empty;
                }

                if (bodyItem.columns?.FirstOrDefault()?.col1 == null)
                {
                    var spRemove = this.stackDutyPeriodCell.FindByName<StackLayout>("col1");
                    this.stackDutyPeriodCell.Children.Remove(spRemove);
                }
                else
                {
                    StyleHelper.SetTextAndStyle(earnedAmt, bodyItem.columns?.FirstOrDefault()?.col1.FirstOrDefault()?.line1);
                    StyleHelper.SetTextAndStyle(earnedTime, bodyItem.columns?.FirstOrDefault()?.col1.FirstOrDefault()?.line2);
                }

                if (bodyItem.columns?.FirstOrDefault()?.col2 == null)
                {
                    var spRemove = this.stackDutyPeriodCell.FindByName<StackLayout>("col2");
                    this.stackDutyPeriodCell.Children.Remove(spRemove);
                }
                else
                {
                    StyleHelper.SetTextAndStyle(projectedAmt, bodyItem.columns?.FirstOrDefault()?.col2.FirstOrDefault()?.line1);
                    StyleHelper.SetTextAndStyle(projectedTime, bodyItem.columns?.FirstOrDefault()?.col2.FirstOrDefault()?.line2);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Tap handler: a visible right arrow means navigate; otherwise the sub-sections are
        /// toggled, unless the arrow image was cleared.
        /// </summary>
        public void OnSpecialInst(object sender, EventArgs e)
        {
            try
            {
                if (imgArrowRight.IsVisible)
                {
                    pushNewPage();
                }
                else
                {
                    // A source set to string.Empty converts to a file image source whose text is
                    // "File: ". That marks a row with nothing to expand, so the tap is ignored.
                    if (imgArrow.Source.ToString() == "File: ")
                        return;

                    if (DutyPeriodSubSections.IsVisible)
                    {
                        // Collapsing and expanding both animate by sectionHeight. The arrow icon
                        // is switched so it points in the direction the next tap will go.
                        AnimationHelper.Hide(DutyPeriodSubSections, sectionHeight);
                        imgArrow.Source = "IconNavDown";
                    }
                    else
                    {
                        // The ScrollView is looked up three parent levels above this cell. The
                        // as-cast yields null if a different element sits there.
                        var sv = this.Parent.Parent.Parent as ScrollView;
                        AnimationHelper.Show(DutyPeriodSubSections, sectionHeight, sv);
                        imgArrow.Source = "IconNavUp";
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private async void pushNewPage()
        {
            try
            {
                TransitionType transitionType = TransitionType.SlideFromRight;
                // The transition type is set on the navigation page before the push so that the
                // new page slides in from the right. If no such ancestor exists, nothing is
                // pushed.
                TransitionNavigationPage transitionNavigationPage = getTransitionNavigationPage(this.Parent) as TransitionNavigationPage;
                if (transitionNavigationPage != null)
                {
                    transitionNavigationPage.TransitionType = transitionType;

                    // The page type is chosen by substring match on the link, checked in this
                    // order. Any link that matches neither text opens SeqLegDetails.
                    if (linkToNextPage.Text.Contains("funAPITabEngine"))
                        await Navigation.PushAsync(new SeqLegDetailsWithTab(linkToNextPage.Text));
                    else if (linkToNextPage.Text.Contains("GET_PilotMonthList"))
                        await Navigation.PushAsync(new SelectMonth(linkToNextPage.Text));
                    else
                        await Navigation.PushAsync(new SeqLegDetails(linkToNextPage.Text));
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Walks up Parent links until one is a TransitionNavigationPage; if none exists, the walk
        /// reaches a null parent and returns null.
        /// </summary>
        private Element getTransitionNavigationPage(Element currentObj)
        {
            try
            {
                if (currentObj?.Parent == null)
                    return null;
                if (currentObj.Parent is TransitionNavigationPage)
                {
                    return currentObj.Parent;
                }
                // Each call moves one level up, so the recursion depth equals the number of
                // ancestors visited.
                return getTransitionNavigationPage(currentObj.Parent);
            }
            catch (Exception e)
            {

                throw e;
            }
        }
    }
}
