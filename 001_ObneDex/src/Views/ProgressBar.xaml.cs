/*
 * Fills a XAML progress bar view from a ProgressTracker: the constructor builds the layout first,
 * so the named controls exist before the tracker's texts, progress and notification flag are
 * copied in.
 */
using ObneDex.Helper;
using ObneDex.ServiceDeserializer;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgressBar : ContentView
    {
        public ProgressBar(ProgressTracker progressTracker)
        {
            InitializeComponent();
            LoadProgressBar(progressTracker);
        }

        private void LoadProgressBar(ProgressTracker progressTracker)
        {
            try
            {
                pbTitle.SetTextAndStyle(progressTracker.title);
                pbValue.SetTextAndStyle(progressTracker.value);
                pbStart.SetTextAndStyle(progressTracker.start);
                pbEnd.SetTextAndStyle(progressTracker.end);

                // A missing progressBar list or entry gives null, which converts to 0, so the bar
                // shows empty.
                pbProgress.Progress = Convert.ToDouble(progressTracker.progressBar?.FirstOrDefault()?.text);
                // The text goes through an integer, so "0" or a missing value hides the
                // notification and any other integer shows it.
                counterNotification.IsVisible = Convert.ToBoolean(Convert.ToInt32(progressTracker.display1?.FirstOrDefault()?.text));
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
