/*
 * Plain pair of strings, an icon reference and display text, for one menu entry.
 */
using ObneDex.ServiceDeserializer;

namespace ObneDex.Models
{
    public class ContextMenuItem
    {
        public string ImageIcon { get; set; }
        public string MenuText { get; set; }
    }
}
