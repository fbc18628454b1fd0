/*
 * Holds the SummaryDetail rows as a single list, null when unset.
 */
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class SummaryDetails
    {
        public List<SummaryDetail> detail { get; set; }
    }
}
