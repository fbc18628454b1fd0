/*
 * Holds one message string; APIresponse keeps a list of these.
 */
namespace ObneDex.ServiceDeserializer
{
    public class NoDataMsg
    {
        public string message { get; set; }

    }
}
