/*
 * Runs App and a TransitionNavigationPage inside the test process, through InProcess rather than a
 * Phone, for what only code can do: start App with a page name and set a TransitionType before
 * navigating. The tests share the In process collection, so xUnit runs them one after another.
 */
using System;
using System.IO;
using ObneDex.Controls;
using ObneDex.Droid.CustomRenderers;
using ObneDex.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace ObneDex.Tests
{
    /// <summary>What only a caller in code can do: start App with a page, set another transition.</summary>
    [Collection("In process")]
    public class AppTests
    {
        public AppTests()
        {
            InProcess.Start();
        }

        [Fact]
        public void AnAppStartedWithAPageTakesALoggedInUserToChangePasswords()
        {
            App app = null;
            InProcess.Run(() => app = new App("changepassword"));

            Assert.IsType<ChangePassword>(((NavigationPage)app.MainPage).CurrentPage);
        }

        [Fact]
        public void APushAfterACallerSetsCoverPlaysTheCoverAnimations()
        {
            var navigationPage = new TransitionNavigationPage(new ContentPage());
            var renderer = (TransitionNavigationPageRenderer)Activator.CreateInstance(Registrar.Registered.GetHandlerTypeForObject(navigationPage));
            renderer.SetElement(navigationPage);
            navigationPage.TransitionType = TransitionType.Cover;

            var screen = new StringWriter();
            var console = Console.Out;
            // The TRANSITION lines are printed to Console.Out, so it is swapped for a StringWriter
            // and restored in finally even if navigation throws.
            Console.SetOut(screen);
            try
            {
                InProcess.Run(async () =>
                {
                    await navigationPage.PushAsync(new ContentPage());
                    await navigationPage.PopAsync();
                });
            }
            finally
            {
                Console.SetOut(console);
            }

            // The four ids appear in SetCustomAnimations order: enter, exit, pop enter, pop exit.
            Assert.Contains("TRANSITION push ContentPage by TransitionNavigationPageRenderer: 2130772010,2130772011,2130772011,2130772010", screen.ToString());
            Assert.Contains("TRANSITION pop ContentPage by TransitionNavigationPageRenderer: 2130772010,2130772011,2130772011,2130772010", screen.ToString());
        }
    }
}
