/*
 * A tabbed body item that pairs rate cards with nested sub-blocks; unlike BodyItem, it does not
 * extend Body.
 */
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class BodyItemWithTab
    {
        public List<StartingRateCard> rateCard { get; set; }
        public List<BodySub> bodySubs { get; set; }
    }
}
