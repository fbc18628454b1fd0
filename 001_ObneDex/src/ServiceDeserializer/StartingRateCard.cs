/*
 * Three LabelText lists for left, centre and right text; each is null when unset.
 */
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class StartingRateCard
    {
        public List<LabelText> leftText { get; set; }
		public List<LabelText> centerText { get; set; }
		public List<LabelText> rightText { get; set; }
        
    }
}
