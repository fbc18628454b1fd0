/*
 * A summary block with a styled title, a superscript flag, columns and a style list, used for
 * depSummary and month2Summary.
 */
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class DepSummary
    {
        public List<LabelText> title { get; set; }
        public bool displaySuperscript { get; set; }
        public List<Column> columns { get; set; }
        public List<Style> Style { get; set; }

    }
}
