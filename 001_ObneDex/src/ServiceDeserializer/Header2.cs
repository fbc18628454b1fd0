/*
 * Holds a single text with one Style, unlike LabelText, which holds a list of styles.
 */
namespace ObneDex.ServiceDeserializer
{
    public class Header2
    {
        public string text { get; set; }
        public Style style { get; set; }

    }
}
