/*
 * Holds account status and subscription details, plus the same page and message fields as
 * ChangeCompanyPasswordDesc. It has no JsonProperty attributes, so the property names themselves
 * serve as the JSON keys.
 */
using System;

namespace ObneDex.ServiceDeserializer
{
    public class ChangeUnionPasswordDesc
    {
        public string accountStatus { get; set; }
        /// <summary>
        /// Nullable, so a missing or null date stays null instead of becoming DateTime.MinValue.
        /// </summary>
        public DateTime? trialEndDate { get; set; }
        /// <summary>
        /// The month and start values here are strings, unlike the nullable dates on either side of
        /// them.
        /// </summary>
        public string firstSubscriptionMonth { get; set; }
        public string firstSubscriptionStart { get; set; }
        public DateTime? firstSubscriptionCancel { get; set; }
        public DateTime? firstSubscriptionEndDate { get; set; }
        public string nextSubscriptionMonth { get; set; }
        public DateTime? nextSubscriptionStart { get; set; }
        public string page { get; set; }
        public string message { get; set; }
        public string subject { get; set; }
        public string messageLink { get; set; }
    }
}
