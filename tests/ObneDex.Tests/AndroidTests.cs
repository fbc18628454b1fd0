/*
 * Checks the About page, the back button, page transitions and app links by sending a Phone text
 * commands with Do and asserting on the text each command returns and on its Page, Screen and
 * Closed state afterwards. Lines such as OPEN, APP CLOSED and TRANSITION are the ones the Android
 * stubs print for opening an address, ending the process and switching pages.
 */
using Xunit;

namespace ObneDex.Tests
{
    /// <summary>Jobs 10 and 12-14: About, the Android back button, page transitions, app links.</summary>
    public class AndroidTests
    {
        [Fact]
        public void AboutShowsTheAppsVersionAndOpensThePoliciesInTheBrowser()
        {
            using var phone = Phone.LoggedIn(Service.Shared, Phone.Amy);
            phone.Do("tap hamburger");

            Assert.Contains("Row 0: Version 1.0(1)", phone.Do("tap About"));
            // The version row is no link, so its tap prints no OPEN line, while each policy row
            // prints the address it hands to the browser.
            Assert.DoesNotContain("OPEN", phone.Do("tap Version 1.0(1)"));
            Assert.Contains("OPEN https://www.wageportal.example/legal/privacy-policy", phone.Do("tap Privacy Policy"));
            Assert.Contains("OPEN https://www.wageportal.example/legal/terms-and-conditions", phone.Do("tap Terms and Conditions"));

            phone.Do("tap backImage");
            Assert.Equal("SelectMonth", phone.Page);
        }

        [Fact]
        public void BackClosesAnOpenMenuFirst()
        {
            using var phone = Phone.LoggedIn(Service.Shared, Phone.Amy);
            Assert.Contains("Row 2: Logout", phone.Do("tap hamburger"));

            phone.Do("back");

            Assert.Equal("SelectMonth", phone.Page);
            Assert.DoesNotContain("Logout", phone.Screen);
        }

        [Theory]
        [InlineData(Phone.Admin, Phone.AdminPassword)]
        [InlineData(Phone.Amy, Phone.PilotPassword)]
        public void BackOnThePilotListOrAPilotsOwnMonthPageClosesTheApp(string email, string password)
        {
            using var phone = Phone.LoggedIn(Service.Shared, email, password);

            // With no page left to go back to, the back press falls through to Activity.Finish;
            // finishing the only activity posts KillProcess, which prints APP CLOSED.
            Assert.Contains("APP CLOSED", phone.Do("back"));
            Assert.True(phone.Closed);
        }

        [Fact]
        public void BackOnAnAdminsMonthPageReturnsToThePilotList()
        {
            using var phone = Phone.LoggedIn(Service.Shared, Phone.Admin, Phone.AdminPassword);
            phone.Do("tap Adams, Amy");

            phone.Do("back");

            Assert.Equal("SelectPilot", phone.Page);
        }

        [Fact]
        public void APushFromARowReachesTheTransitionRenderer()
        {
            using var phone = Phone.LoggedIn(Service.Shared, Phone.Amy);

            // The word none means SetupPageTransition set no custom animations, so
            // CustomAnimations stayed null for the default transition.
            Assert.Contains("TRANSITION push SeqLegDetails by TransitionNavigationPageRenderer: none", phone.Do("tap SEQ 501 DEN-ORD"));
            Assert.Contains("TRANSITION pop SeqLegDetails by TransitionNavigationPageRenderer: none", phone.Do("tap backImage"));
        }

        [Fact]
        public void TheChangePasswordLinkOpensChangePasswordsWithoutABackArrowWhenLoggedIn()
        {
            string dataDir;
            using (var phone = Phone.LoggedIn(Service.Shared, Phone.Amy))
            {
                phone.Do("link https://www.pilot-earnings.example/changepassword");
                Assert.Equal("ChangePassword", phone.Page);
                Assert.DoesNotContain("backImage", phone.Screen);
                dataDir = phone.DataDir;
            }

            // The new Phone gets the first one's DataDir, so the login carries over; its link has
            // another host yet still opens ChangePassword.
            using var started = new Phone(Service.Shared, dataDir, link: "https://software-vendor.example/changepassword");
            Assert.Equal("ChangePassword", started.Page);
        }

        [Fact]
        public void LinksLeadToLoginWhenLoggedOutAndOtherPathsOpenInTheBrowser()
        {
            using var phone = new Phone(Service.Shared, link: "https://www.pilot-earnings.example/changepassword");
            Assert.Equal("NewLoginPage", phone.Page);

            // A path other than changepassword is handed to the browser, printing OPEN, and the
            // current page stays the same.
            Assert.Contains("OPEN https://www.pilot-earnings.example/pricing", phone.Do("link https://www.pilot-earnings.example/pricing"));
            Assert.Equal("NewLoginPage", phone.Page);
        }
    }
}
