using ObneDex.Helper;
using ObneDex.ServiceDeserializer;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartingBaseRate : ContentView
    {
        /// <summary>
        /// Only loads the XAML layout and sets no text from a card.
        /// </summary>
        public StartingBaseRate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the view from a card: the left text is always applied, and the right text is
        /// applied only when present.
        /// </summary>
        public StartingBaseRate(StartingRateCard startingRateCard)
        {
            try
            {
                InitializeComponent();
                this.contentText.SetTextAndStyle(startingRateCard.leftText);


                // Only the first right-text entry is checked, so a null list or an empty first
                // entry means there is no detail to show.
                if (!string.IsNullOrEmpty(startingRateCard.rightText?.FirstOrDefault()?.text))
                {
                    this.contentDetail.SetTextAndStyle(startingRateCard.rightText);
                }
                else
                {
                    // Takes the detail element out of the layout so it uses no space.
                    this.stkContentDetails.Children.Remove(contentDetail);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }    
    }
}
