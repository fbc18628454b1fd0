/*
 * Wraps the list of tabbed body items used by part1BodyAndSubs in APIresponseWithTab.
 */
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class BodyAndSubWithTab
    {
        public List<BodyItemWithTab> BodyItem { get; set; }
    }
}
