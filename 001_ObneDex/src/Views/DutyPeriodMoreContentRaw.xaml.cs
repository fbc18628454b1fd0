/*
 * Fills one detail row from a summary detail: the icon goes into one of two image views, chosen by
 * membership in the skip-overlay list, and the title and value go through the style helper.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ObneDex.Constants;
using ObneDex.Helper;

namespace ObneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DutyPeriodMoreContentRaw : StackLayout
    {
        public DutyPeriodMoreContentRaw(ServiceDeserializer.SummaryDetail det)
        {
            // Must run first, since it creates the named views used below.
            InitializeComponent();

            // Exactly one image view ends up visible.
            if (ObneDexConstants.SkipOverlayImageList.Contains(det.icon))
            {
                contentImageSrc.Source = det.icon;
                contentImageSrc.IsVisible = true;
                contentImageSrcOverlay.IsVisible = false;
            }
            else
            {
                contentImageSrcOverlay.Source = det.icon;
                contentImageSrc.IsVisible = false;
                contentImageSrcOverlay.IsVisible = true;
            }

            StyleHelper.SetTextAndStyle(contentText, det.title);
            StyleHelper.SetTextAndStyle(contentDetail, det.value);
        }
    }
}
