/*
 * Wrapper holding a list of body items, which APIresponse uses for several sections.
 */
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class BodyAndSubs
    {
        public List<BodyItem> BodyItem { get; set; }
    }
}
