/*
 * Drives the app through Phone processes to check where it starts: the login page and its colours,
 * where each kind of user lands after logging in, and where a restart lands. Restart tests keep
 * the DataDir of a first phone and dispose that phone so its process ends. They then start a
 * second Phone on the same folder, so whatever the app stored there decides the first page. Every
 * test here uses Service.Shared.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Xunit;

namespace ObneDex.Tests
{
    /// <summary>Jobs 1-3 and 11: first start, log in, start again while logged in, log out.</summary>
    public class FirstStartTests
    {
        [Fact]
        public void FirstStartShowsTheLoginPageInTheServicesLightColours()
        {
            using var phone = new Phone(Service.Shared);

            // Screen holds the whole rendered text, so StartsWith checks both the page name and
            // the background colour in its first line.
            Assert.StartsWith("== NewLoginPage == background #FFF2F2F2", phone.Screen);
            Assert.Contains("Entry[txtUserName] (Email address):", phone.Screen);
        }

        [Fact]
        public void OnADarkPhoneTheLoginPageTakesTheDarkColours()
        {
            // dark: true makes the launcher start with --dark; only the background in the header
            // line is compared.
            using var phone = new Phone(Service.Shared, dark: true);

            Assert.StartsWith("== NewLoginPage == background #FF1E1E1E", phone.Screen);
        }

        [Fact]
        public void AnAdminLogsInToThePilotList()
        {
            // LoggedIn types the user name and password and taps Login before returning, so Page
            // is already the page after login.
            using var phone = Phone.LoggedIn(Service.Shared, Phone.Admin, Phone.AdminPassword);

            Assert.Equal("SelectPilot", phone.Page);
            // List rows are printed as 'Row n: name | number', counting from row 0.
            Assert.Contains("Row 0: Adams, Amy | 1001", phone.Screen);
        }

        [Fact]
        public void APilotLogsInToTheMonthPage()
        {
            using var phone = Phone.LoggedIn(Service.Shared, Phone.Amy);

            Assert.Equal("SelectMonth", phone.Page);
            Assert.Contains("Label[monthName]: December 2026", phone.Screen);
        }

        [Fact]
        public void AWrongPasswordShowsTheServicesMessageAndKeepsNothing()
        {
            string dataDir;
            // The phone is disposed at the end of this block, so its app has exited before a
            // second phone reads the same folder.
            using (var phone = Phone.LoggedIn(Service.Shared, Phone.Amy, "Wrong#2026"))
            {
                Assert.Equal("NewLoginPage", phone.Page);
                Assert.Contains("Label[lblError]: The user name or password is incorrect.", phone.Screen);
                dataDir = phone.DataDir;
            }

            // A fresh start on the kept folder landing on login shows the failed attempt left no
            // usable login stored.
            using var again = new Phone(Service.Shared, dataDir);
            Assert.Equal("NewLoginPage", again.Page);
        }

        [Fact]
        public void AnEmptyFieldSendsNothing()
        {
            using var phone = new Phone(Service.Shared);
            // Only the user name is typed; the password stays empty.
            phone.Do("type txtUserName " + Phone.Amy);

            var screen = phone.Do("tap Login");

            Assert.Equal("NewLoginPage", phone.Page);
            // With no error label, no service reply was shown for the tap.
            Assert.DoesNotContain("lblError", screen);
        }

        [Fact]
        public void ForgotYourPasswordOpensTheForgotPasswordPage()
        {
            using var phone = new Phone(Service.Shared);

            phone.Do("tap Forgot your password?");

            Assert.Equal("ForgotPassword", phone.Page);
        }

        [Fact]
        public void StartingAgainWhileLoggedInRestoresTheTokenAndOpensTheMonthPage()
        {
            string dataDir;
            using (var phone = Phone.LoggedIn(Service.Shared, Phone.Amy))
                dataDir = phone.DataDir;

            using var again = new Phone(Service.Shared, dataDir);

            Assert.Equal("SelectMonth", again.Page);
            Assert.Contains("Label[monthName]: December 2026", again.Screen);
        }

        [Fact]
        public void AStoredLoginWithoutItsPilotLeadsToLogin()
        {
            string dataDir;
            using (var phone = Phone.LoggedIn(Service.Shared, Phone.Amy))
                dataDir = phone.DataDir;
            // PropertyStore.forms is read and written with a DataContractSerializer for a
            // string-to-object dictionary, so every key except the removed one goes back as it was
            // read.
            var store = Path.Combine(dataDir, "PropertyStore.forms");
            var serializer = new DataContractSerializer(typeof(Dictionary<string, object>));
            Dictionary<string, object> properties;
            using (var stream = File.OpenRead(store))
                properties = (Dictionary<string, object>)serializer.ReadObject(stream);
            // Only pilotId is removed, leaving the rest of the stored login in place.
            properties.Remove("pilotId");
            // File.Create truncates the store before the smaller dictionary is written back.
            using (var stream = File.Create(store))
                serializer.WriteObject(stream, properties);

            using var again = new Phone(Service.Shared, dataDir);

            Assert.Equal("NewLoginPage", again.Page);
        }

        [Fact]
        public void StartingAgainAsAnAdminOpensThePilotList()
        {
            string dataDir;
            using (var phone = Phone.LoggedIn(Service.Shared, Phone.Admin, Phone.AdminPassword))
                dataDir = phone.DataDir;

            using var again = new Phone(Service.Shared, dataDir);

            // Row 3 is checked, so the restart must show the pilot list beyond its first row.
            Assert.Contains("Row 3: Carter, Brian | 3100", again.Screen);
        }

        /// <summary>
        /// Runs once for the admin and once for a pilot, who land on different pages but log out
        /// through the same menu.
        /// </summary>
        [Theory]
        [InlineData(Phone.Admin, Phone.AdminPassword)]
        [InlineData(Phone.Amy, Phone.PilotPassword)]
        public void LogoutFromTheMenuShowsLoginAndTheNextStartToo(string email, string password)
        {
            string dataDir;
            using (var phone = Phone.LoggedIn(Service.Shared, email, password))
            {
                // The menu opens from the hamburger control, and Logout is one of its items.
                phone.Do("tap hamburger");
                phone.Do("tap Logout");
                Assert.Equal("NewLoginPage", phone.Page);
                dataDir = phone.DataDir;
            }

            // Starting again on the same folder checks that logout also cleared what was stored,
            // not only the page shown.
            using var again = new Phone(Service.Shared, dataDir);
            Assert.Equal("NewLoginPage", again.Page);
        }
    }
}
