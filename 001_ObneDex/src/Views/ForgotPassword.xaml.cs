/*
 * Runs a three-step password reset on one page by toggling the visibility of its panels. The user
 * name is sent to request a code, then the user name and the code are sent for verification, and
 * finally the new password is sent twice. The user name text box keeps its value across all three
 * steps and is read again by each service call. Each step succeeds only when the reply's data
 * equals one exact phrase. Any other reply text, a fallback message or an exception's message is
 * shown in lblDescription.
 */
using ObneDex.Constants;
using ObneDex.Helper;
using ObneDex.ServiceDeserializer;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPassword : ContentPage
    {
        /// <summary>
        /// The navigation bar is hidden, so this page leaves only through the Continue and Cancel
        /// handlers, which push the login page.
        /// </summary>
        public ForgotPassword()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private async void btnVerifyCode_Clicked(object sender, EventArgs e)
        {
            // Both fields must be non-empty; otherwise the click does nothing and shows no
            // message.
            if (!string.IsNullOrEmpty(txtUserName.Text) && !string.IsNullOrEmpty(txtVerifyCode.Text))
            {
                try
                {
                    ForgotPassSendVerificationCode response = await ServiceHelper.CallServiceWithoutToken<ForgotPassSendVerificationCode>(ServiceConstants.ForgotPasswordVerifyCode, new string[] { txtUserName.Text, txtVerifyCode.Text });

                    // The comparison is exact and case-sensitive. A null response or null data
                    // makes the expression null, which is not equal to true, so the else branch
                    // runs.
                    if(response?.data?.Equals("Code verified") == true)
                    {
                        lblNewPassRule.IsVisible = true;
                        lblNewPassRule.Text = "Passwords must have at least one non letter digit character. Passwords must have at least one lowercase ('a'-'z') and at least one uppercase ('A'-'Z'). Passwords must have at least one number ('0'-'9’). Minimum 8 characters.";

                        lblDescription.Text = "";

                        // Hiding the email and verify panels and showing the password fields moves
                        // the page to its last step.
                        stkEmail.IsVisible = false;
                        stkVerifyPanel.IsVisible = false;
                        stkNewPassword.IsVisible = true;
                        stkConfirmNewPassword.IsVisible = true;
                        btnContinue.IsVisible = true;
                    }
                    else
                    {
                        lblDescription.Text = response?.data ?? "Something went wrong. Please contact your Administrator!";
                    }
                }
                catch (Exception ex)
                {
                    lblDescription.Text = ex.Message;
                }
            }
        }

        private async void btnSendVerificationCode_Clicked(object sender, EventArgs e)
        {
            // An empty user name makes the click do nothing, and the spinner is never shown.
            if (!string.IsNullOrEmpty(txtUserName.Text))
            {
                AISendVerification.IsVisible = true;
                try
                {
                    ForgotPassSendVerificationCode response = await ServiceHelper.CallServiceWithoutToken<ForgotPassSendVerificationCode>(ServiceConstants.ForgotPasswordSendVerificationCode, new string[] { txtUserName.Text});

                    if (response?.data?.Equals("Verification code sent") == true)
                    {
                        // Swapping the send panel for the verify panel moves the page to the
                        // code-entry step.
                        stkSendPanel.IsVisible = false;
                        stkVerifyPanel.IsVisible = true;
                        lblDescription.Text = "Verification code has been sent to your inbox. Please copy it to the input box below.";
                    }
                    else
                    {
                        lblDescription.Text = response?.data ?? "Something went wrong. Please contact your Administrator!";
                    }
                }
                catch (Exception ex)
                {
                    lblDescription.Text = ex.Message;
                }
                // Runs after either branch and after a failed call, so the spinner is hidden
                // whether or not the code was sent.
                AISendVerification.IsVisible = false;
            }
        }

        private void btnSendNewCode_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Resending reuses the send handler with null sender and arguments, which that
                // handler never reads, so the same user name is sent again.
                btnSendVerificationCode_Clicked(null, null);
            }
            catch(Exception)
            {

            }
        }

        private async void btnContinue_Clicked(object sender, EventArgs e)
        {
            // Only presence and ordinal equality of the two entries are checked before the call.
            if (!string.IsNullOrEmpty(txtNewPassword.Text) && !string.IsNullOrEmpty(txtConfirmNewPassword.Text) && txtNewPassword.Text == txtConfirmNewPassword.Text)
            {
                try
                {
                    // The user name, the new password and its confirmation are passed in that
                    // order, through a different helper method than the two earlier calls use.
                    ForgotPassSendVerificationCode response = await ServiceHelper.ForgotPasswordService<ForgotPassSendVerificationCode>(ServiceConstants.ForgotPassword, new string[] { txtUserName.Text, txtNewPassword.Text, txtConfirmNewPassword.Text });

                    if (response?.data?.Equals("Password updated") == true)
                    {
                        // A new login page is pushed on top of this one rather than replacing it
                        // in the navigation stack.
                        await this.Navigation.PushAsync(new NewLoginPage());
                    }
                    else
                    {
                        lblDescription.Text = response?.data ?? "Please enter a valid password";
                    }
                }
                catch (Exception ex)
                {
                    lblDescription.Text = ex.Message;
                }
            }
            else
            {
                lblDescription.Text = "Please enter a valid password";
            }
        }

        private async void btnCancel_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.PushAsync(new NewLoginPage());
        }

        private void btnChangeEmail_Clicked(object sender, EventArgs e)
        {

        }
    }
}
