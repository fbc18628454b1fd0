/*
 * Holds three styled text lists, a header and two lines, with the same shape as Col but as a
 * separate type.
 */
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class BodySubCol
    {
        public List<LabelText> header { get; set; }
        public List<LabelText> line1 { get; set; }
        public List<LabelText> line2 { get; set; }
    }
}
