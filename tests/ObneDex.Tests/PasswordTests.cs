/*
 * Checks the forgot-password flow and the company, DECS and union password pages reached from the
 * menu after login. Tests that read mailed codes, change passwords or stop the service start their
 * own Service, and only the two remaining tests use Service.Shared. Verification codes come back
 * through Service.MailedCode, which scans the service's console output for its last mail line.
 * AtForgotPassword and AtPasswordPage bring a phone to the page under test, and the calling test
 * owns and disposes the phone they return.
 */
using Xunit;

namespace ObneDex.Tests
{
    /// <summary>Jobs 4 and 9: forgot password, and the company, DECS and union passwords.</summary>
    public class PasswordTests
    {
        /// <summary>
        /// Opens the forgot-password page and requests a code for one pilot account, so the service
        /// prints a mail line the test can read.
        /// </summary>
        static Phone AtForgotPassword(Service service)
        {
            var phone = new Phone(service);
            phone.Do("tap Forgot your password?");
            phone.Do("type txtUserName " + Phone.Carter);
            phone.Do("tap Send verification code");
            return phone;
        }

        [Fact]
        public void AForgottenPasswordIsResetWithTheMailedCode()
        {
            using var service = new Service();
            using var phone = AtForgotPassword(service);
            // MailedCode waits up to ten seconds for the mail line, so a code printed a little
            // late is still found.
            phone.Do("type txtVerifyCode " + service.MailedCode(Phone.Carter));
            phone.Do("tap Verify code");
            phone.Do("type txtNewPassword Fresh#2027");
            phone.Do("type txtConfirmNewPassword Fresh#2027");

            phone.Do("tap Continue");
            // Continue returns to login; the two logins that follow prove the old password is
            // refused and the new one accepted.
            Assert.Equal("NewLoginPage", phone.Page);

            phone.Do("type txtUserName " + Phone.Carter);
            phone.Do("type txtPassword " + Phone.PilotPassword);
            Assert.Contains("Label[lblError]: The user name or password is incorrect.", phone.Do("tap Login"));
            phone.Do("type txtPassword Fresh#2027");
            phone.Do("tap Login");
            Assert.Equal("SelectMonth", phone.Page);
        }

        [Fact]
        public void AWrongCodeAndAnUnmatchedOrWeakPasswordAreRefused()
        {
            using var service = new Service();
            using var phone = AtForgotPassword(service);
            // A '1' put in front of the real code makes it wrong, while the mailed code stays
            // valid for the next step.
            phone.Do("type txtVerifyCode 1" + service.MailedCode(Phone.Carter));
            Assert.Contains("Label[lblDescription]: The verification code is not valid.", phone.Do("tap Verify code"));

            phone.Do("type txtVerifyCode " + service.MailedCode(Phone.Carter));
            phone.Do("tap Verify code");
            phone.Do("type txtNewPassword Fresh#2027");
            // Mismatched entries give the 'valid password' message, while the matching but weak
            // entries below give the rules message.
            phone.Do("type txtConfirmNewPassword Fresh#2028");
            Assert.Contains("Label[lblDescription]: Please enter a valid password", phone.Do("tap Continue"));

            phone.Do("type txtNewPassword freshpassword");
            phone.Do("type txtConfirmNewPassword freshpassword");
            Assert.Contains("Label[lblDescription]: The password does not meet the rules.", phone.Do("tap Continue"));
            // Each refusal keeps the user on the forgot-password page.
            Assert.Equal("ForgotPassword", phone.Page);
        }

        [Fact]
        public void SendNewCodeMailsAnotherCode()
        {
            using var service = new Service();
            using var phone = AtForgotPassword(service);
            // The first code is read before a new one is requested, so it can be tried after it
            // has been replaced.
            var first = service.MailedCode(Phone.Carter);

            phone.Do("tap Send new code");

            // This test has its own service and Mails counts every mail line, so 2 is the first
            // request plus this one.
            Assert.Equal(2, service.Mails);
            phone.Do("type txtVerifyCode " + first);
            Assert.Contains("The verification code is not valid.", phone.Do("tap Verify code"));
        }

        [Fact]
        public void AFailedServiceCallIsShownAndTheSpinnerStops()
        {
            using var service = new Service();
            using var phone = AtForgotPassword(service);
            // Stopping the service after reaching the page makes every later call fail with a
            // refused connection.
            service.Dispose();

            phone.Do("type txtVerifyCode 123456");
            Assert.Contains("Label[lblDescription]: Connection refused", phone.Do("tap Verify code"));
            Assert.Contains("Label[lblDescription]: Connection refused", phone.Do("tap Send new code"));
            // '(loading)' is how the screen shows the spinner, so its absence shows the failure
            // path stopped it.
            Assert.DoesNotContain("(loading)", phone.Screen);
        }

        [Fact]
        public void CancelReturnsToLogin()
        {
            using var phone = new Phone(Service.Shared);
            phone.Do("tap Forgot your password?");

            phone.Do("tap Cancel");

            Assert.Equal("NewLoginPage", phone.Page);
        }

        /// <summary>
        /// Logs in, dismisses a notice if the landing page shows one, then walks the menu to the
        /// named password page.
        /// </summary>
        static Phone AtPasswordPage(Service service, string email, string page)
        {
            var phone = Phone.LoggedIn(service, email);
            // A notice shows as lblSubHeader; swiping stackSubscription dismisses it before the
            // menu is used.
            if (phone.Screen.Contains("lblSubHeader"))
                phone.Do("swipe stackSubscription");
            phone.Do("tap hamburger");
            phone.Do("tap Change Passwords");
            phone.Do("tap " + page);
            return phone;
        }

        [Fact]
        public void ACompanyPasswordIsCheckedThenTheStoredDecsPassword()
        {
            using var service = new Service();
            using var phone = AtPasswordPage(service, Phone.Amy, "Change Company Password");
            phone.Do("type txtPassword Wrong#11");
            // A wrong company password keeps the user on the page and shows the page's error.
            Assert.Contains("Label[TextError]: ! We were unable to access the company site with this password. Please try again", phone.Do("tap Submit"));

            phone.Do("type txtPassword Company#11");
            phone.Do("tap Submit");
            // After the company password passes, the app checks the stored DECS password and,
            // since it is refused for this account, moves to the DECS page with a message naming
            // both.
            Assert.Equal("ChangeDECPassword", phone.Page);
            Assert.Contains("Label[TextError]: We successfully logged in with the Company password, but the DECS password failed.", phone.Screen);

            phone.Do("type txtPassword Decs#11");
            phone.Do("tap Submit");
            // Once both passwords pass, the app returns to the month page.
            Assert.Equal("SelectMonth", phone.Page);
            Assert.Contains("Label[monthName]: December 2026", phone.Screen);
        }

        [Fact]
        public void ARefusedDecsPasswordShowsThePagesError()
        {
            using var service = new Service();
            using var phone = AtPasswordPage(service, Phone.Amy, "Change DECs Password");
            phone.Do("type txtPassword Wrong#11");

            Assert.Contains("Label[TextError]: ! We were unable to access DECS with this password. Please try again.", phone.Do("tap Submit"));
        }

        [Fact]
        public void AnAcceptedDecsPasswordWithARefusedCompanyPasswordAsksForTheCompanyPassword()
        {
            using var service = new Service();
            // This account's stored company password is refused, so an accepted DECS password
            // leads on to the company page.
            using var phone = AtPasswordPage(service, Phone.Brian, "Change DECs Password");
            phone.Do("type txtPassword Decs#12");
            phone.Do("tap Submit");
            Assert.Equal("ChangeCompanyPassword", phone.Page);
            Assert.Contains("Label[TextError]: We attempted to verify the DECS password, but the Company password failed.", phone.Screen);

            phone.Do("type txtPassword Company#12");
            phone.Do("tap Submit");
            Assert.Equal("SelectMonth", phone.Page);
        }

        [Fact]
        public void AUnionPasswordIsCheckedByTheUnionSite()
        {
            using var service = new Service();
            using var phone = AtPasswordPage(service, Phone.Amy, "Change Union Password");
            phone.Do("type txtPassword Wrong#11");
            Assert.Contains("Label[TextError]: ! We were unable to access the union site with this password. Please try again.", phone.Do("tap Submit"));

            phone.Do("type txtPassword Union#11");
            phone.Do("tap Submit");
            Assert.Equal("SelectMonth", phone.Page);
        }

        [Fact]
        public void AFailedCallIsHandledAsAnUnreadableReply()
        {
            using var service = new Service();
            using var phone = AtPasswordPage(service, Phone.Amy, "Change Union Password");
            // With the service stopped, each Submit fails, and the union and company pages show
            // the same refusal text as a wrong password.
            service.Dispose();

            phone.Do("type txtPassword Union#11");
            Assert.Contains("Label[TextError]: ! We were unable to access the union site", phone.Do("tap Submit"));
            phone.Do("tap backImage");
            phone.Do("tap Change Company Password");
            phone.Do("type txtPassword Company#11");
            Assert.Contains("Label[TextError]: ! We were unable to access the company site", phone.Do("tap Submit"));
            phone.Do("tap backImage");
            phone.Do("tap Change DECs Password");
            phone.Do("type txtPassword Decs#11");
            // The DECS page ends on the company page here, the same page that an accepted DECS
            // password with a refused company password reaches.
            phone.Do("tap Submit");
            Assert.Equal("ChangeCompanyPassword", phone.Page);
        }

        [Fact]
        public void AnEmptyEntrySendsNothingAndTheBackArrowReturns()
        {
            using var phone = AtPasswordPage(Service.Shared, Phone.Amy, "Change Union Password");

            // Submit with an empty entry leaves the page as it is, with no error label.
            phone.Do("tap Submit");
            Assert.Equal("ChangeUnionPassword", phone.Page);
            Assert.DoesNotContain("TextError", phone.Screen);

            // backImage is the page's back arrow, which returns to the list of password pages.
            phone.Do("tap backImage");
            Assert.Equal("ChangePassword", phone.Page);
        }
    }
}
