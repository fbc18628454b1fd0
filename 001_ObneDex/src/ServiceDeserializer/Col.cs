/*
 * Styled text lists for one column cell, made of a header line followed by two more lines.
 */
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class Col
    {
        public List<LabelText> header { get; set; }
        public List<LabelText> line1 { get; set; }
        public List<LabelText> line2 { get; set; }

    }
}
