/*
 * A reply shape made of an integer code and a string data payload.
 */
namespace ObneDex.ServiceDeserializer
{
    public class ForgotPassSendVerificationCode
    {
        public int code { get; set; }
        public string data { get; set; }

    }
}
