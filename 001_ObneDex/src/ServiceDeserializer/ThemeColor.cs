/*
 * Maps a colorKey to two color strings, one for light mode and one for dark mode.
 */
using System;

namespace ObneDex.ServiceDeserializer
{
    public class ThemeColor
    {
        public String colorKey { get; set; }
        public String lightModeColor { get; set; }
        public String darkModeColor { get; set; }
    }
}
