/*
 * Pairs an integer code with a Data user record in one response.
 */
namespace ObneDex.ServiceDeserializer
{
    public class PilotByEmail
    {
        public int code { get; set; }
        /// <summary>
        /// Null until set.
        /// </summary>
        public Data data { get; set; }
        
    }
}
