/*
 * Fills a Xamarin.Forms view with up to three fixed summary rows plus an expandable list of any
 * further rows, built from a list of SummaryDetails. The list-taking constructor runs BindContent,
 * which fills or hides the fixed slots, appends the extra rows and works out the height of the
 * expandable section. ToggleContent is an event handler that later uses that stored height to
 * animate the section open or closed.
 */
using System;
using System.Collections.Generic;
using ObneDex.Constants;
using ObneDex.Helper;
using ObneDex.ServiceDeserializer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObneDex.Views
{
    public partial class DutyPeriodMoreContent : ContentView
    {
        /// <summary>
        /// Height passed to the show and hide animations; set only when there are more than three
        /// details, so otherwise it stays 0.
        /// </summary>
        private double sectionHeight;

        private static bool gotTheHeight = false;

        public DutyPeriodMoreContent()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Binds the view at construction, so the content is fixed once the view is built.
        /// </summary>
        public DutyPeriodMoreContent(IList<SummaryDetails> details)
        {
            InitializeComponent();
            try
            {
                this.BindContent(details);
            }
            catch (Exception ex)
            {
                throw ex;
               
            }       
        }

        private void BindContent(IList<SummaryDetails> details)
        {
            try 
            {
                // Each of the first three entries fills its own fixed slot, using only the first
                // item of that entry's detail list; a missing entry hides its slot.
                if (details != null && details.Count > 0)
                {
                    // Icons listed in SkipOverlayImageList go to the plain image and the rest go
                    // to the overlay image, so only one image of the pair is ever visible.
                    if (ObneDexConstants.SkipOverlayImageList.Contains(details[0].detail[0].icon))
                    {
                        this.contentImage1.Source = details[0].detail[0].icon;
                        this.contentImage1.IsVisible = true;
                        this.contentImage1Overlay.IsVisible = false;
                    }
                    else
                    {
                        this.contentImage1Overlay.Source = details[0].detail[0].icon;
                        this.contentImage1.IsVisible = false;
                        this.contentImage1Overlay.IsVisible = true;
                    }
                    StyleHelper.SetTextAndStyle(this.contentText1, details[0].detail[0].title);
                    StyleHelper.SetTextAndStyle(this.contentDetail1, details[0].detail[0].value);
                    
                }
                else
                {
                    this.content1.IsVisible = false;
                }

                if (details != null && details.Count > 1)
                {
                    if (ObneDexConstants.SkipOverlayImageList.Contains(details[1].detail[0].icon))
                    {
                        this.contentImage2.Source = details[1].detail[0].icon;
                        this.contentImage2.IsVisible = true;
                        this.contentImage2Overlay.IsVisible = false;
                    }
                    else
                    {
                        this.contentImage2Overlay.Source = details[1].detail[0].icon;
                        this.contentImage2.IsVisible = false;
                        this.contentImage2Overlay.IsVisible = true;
                    }
                    StyleHelper.SetTextAndStyle(this.contentText2, details[1].detail[0].title);
                    StyleHelper.SetTextAndStyle(this.contentDetail2, details[1].detail[0].value);
                }
                else
                {
                    this.content2.IsVisible = false;
                }

                if (details != null && details.Count > 2)
                {
                    if (ObneDexConstants.SkipOverlayImageList.Contains(details[2].detail[0].icon))
                    {
                        this.contentImage3.Source = details[2].detail[0].icon;
                        this.contentImage3.IsVisible = true;
                        this.contentImage3Overlay.IsVisible = false;
                    }
                    else
                    {
                        this.contentImage3Overlay.Source = details[2].detail[0].icon;
                        this.contentImage3.IsVisible = false;
                        this.contentImage3Overlay.IsVisible = true;
                    }
                    StyleHelper.SetTextAndStyle(this.contentText3, details[2].detail[0].title);
                    StyleHelper.SetTextAndStyle(this.contentDetail3, details[2].detail[0].value);
                }
                else
                {
                    this.content3.IsVisible = false;
                }

                // Entries after the third become rows in the expandable stack, and only then is
                // the show-more control made visible.
                if (details != null && details.Count > 3)
                {
                    for(int i=3;i<details.Count;i++)
                    {
                        stackExpandContent.Children.Add(new DutyPeriodMoreContentRaw(details[i].detail[0]));
                    }

                    stackShowMore.IsVisible = true;
                    // Combines the extra rows' height with fixed padding, e.g. five details give
                    // (2*27)+(3*6)+25+(5*2) = 54+18+25+10 = 107.
                    sectionHeight = ((details.Count - 3) * 27) + ((details.Count - 2) * 6) + 25 +(details.Count*2);

                }

            }
            catch (Exception ex)
            {
                throw ex;
               
            }       
        }
        
        /// <summary>
        /// Uses the expandable stack's current visibility as the toggle state and swaps the button
        /// text and arrow icon to match the action the next tap will take.
        /// </summary>
        public void ToggleContent(object sender, EventArgs args)
        {
            try 
            {
                if(this.stackExpandContent.IsVisible)
                {
                    AnimationHelper.Hide(stackExpandContent, sectionHeight);
                    btnShowMore.Text = "More Details    ";
                    imgShowMore.Source = "IconNavDown";
                }
                else
                {
                    AnimationHelper.Show(stackExpandContent, sectionHeight, null);
                    btnShowMore.Text = "Show Less    ";
                    imgShowMore.Source = "IconNavUp";
                }
            }
            catch (Exception ex)
            {
              throw ex;
               
            }             
        }
     
    }

}
