/*
 * Groups a list of plain Body blocks, which ends the nesting one level below BodyItem.
 */
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class BodySub
    {
        public List<Body> bodySubs { get; set; }
    }
}
