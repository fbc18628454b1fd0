/*
 * A message with a title, body text and a titled link.
 */
namespace ObneDex.ServiceDeserializer
{
    public class PilotMarketingMessage
    {
        /// <summary>
        /// Nullable bool, so it has three states: true, false and unset.
        /// </summary>
        public bool? appAccess { get; set; }
        public string messageTitle { get; set; }
        public string messageText { get; set; }
        public string linkTitle { get; set; }
        public string messageLink { get; set; }
    }
}
