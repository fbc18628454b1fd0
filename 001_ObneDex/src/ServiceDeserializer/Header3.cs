/*
 * Holds three lists of styled text, placed in the left, center and right positions.
 */
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class Header3
    {
        public List<LabelText> leftText { get; set; }
        public List<LabelText> centerText { get; set; }
        public List<LabelText> rightText { get; set; }
    }
}
