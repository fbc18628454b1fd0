using System.ComponentModel;
using Xamarin.Forms;

namespace ObneDex
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// App's constructor and link handler set other pages as MainPage, never this one.
        /// </summary>
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
