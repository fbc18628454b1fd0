/*
 * Wraps one footnote string; APIresponse holds a list of these.
 */
namespace ObneDex.ServiceDeserializer
{
    public class Footnote
    {
        public string footnote { get; set; }
    }
}
