/*
 * Holds the account status, page, message, subject and message link read from JSON. Each
 * JsonProperty attribute fixes the JSON key, so a property can be renamed in C# without changing
 * the key it reads.
 */
using Newtonsoft.Json;

namespace ObneDex.ServiceDeserializer
{
    public class ChangeCompanyPasswordDesc
    {
        [JsonProperty("accountStatus")]
        public string AccountStatus { get; set; }
        [JsonProperty("page")]
        public string Page { get; set; }
        [JsonProperty("message")]
        public string Message { get; set; }
        [JsonProperty("subject")]
        public string Subject { get; set; }
        [JsonProperty("messageLink")]
        public string MessageLink { get; set; }
    }
}
