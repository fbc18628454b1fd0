/*
 * Styling values for a piece of text, all held as strings: font, several colors, text alignment,
 * size, bold, underline color and strikethrough. Even size and bold are strings, so callers must
 * parse them before use.
 */
using System;

namespace ObneDex.ServiceDeserializer
{
    public class Style
    {
        public String font { get; set; }
        public String backgroundcolor { get; set; }
        public String fillcolor { get; set; }
        public String bordercolor { get; set; }
        public String color { get; set; }
        public String textalign { get; set; }
        public String size { get; set; }
        public String bold { get; set; }
        public String underlinecolor { get; set; }
        public String strikethrough { get; set; }
    }
}
