/*
 * A Body block that also carries nested sub-blocks, and inherits its icon, title, link and
 * columns.
 */
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class BodyItem : Body
    {
        public List<BodySub> bodySubs { get; set; }
    }
}
