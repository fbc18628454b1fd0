/*
 * Carries an email address together with a new password and its confirmation value.
 */
namespace ObneDex.ServiceDeserializer
{
    public class ForgotPassRequest
    {
        public string Email { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmPassword { get; set; }
    }
}
