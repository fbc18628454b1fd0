/*
 * One summary row: an icon string plus title and value as LabelText lists.
 */
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class SummaryDetail
    {
        public string icon { get; set; }
		public List<LabelText> title { get; set; }
		public List<LabelText> value { get; set; }
    }
}
