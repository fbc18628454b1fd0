/*
 * Settable strings for name parts, an identifier and a link; nothing here ties Name to FirstName
 * and LastName.
 */
using ObneDex.ServiceDeserializer;

namespace ObneDex.Models
{
    public class Pilot
    {
        public string Name { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Id { get; set; }
        public string Link { get; set; }
    }
}
