/*
 * Data shape for one body block, holding an icon, a styled title, a link and column content.
 */
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class Body
    {
        public string icon { get; set; }
        public List<LabelText> title { get; set; }
        public string link { get; set; }
        public List<Column> columns { get; set; }
    }
}
