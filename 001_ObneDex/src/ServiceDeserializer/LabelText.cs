/*
 * A text string with a list of styles, which many types here use.
 */
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class LabelText
    {
        public string text { get; set; }
        public List<Style> style { get; set; }
    }
}
