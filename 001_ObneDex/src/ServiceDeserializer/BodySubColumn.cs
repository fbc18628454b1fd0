/*
 * Holds two lists of Col entries, with the same shape as Column but as a separate type.
 */
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class BodySubColumn
    {
        public List<Col> col1 { get; set; }
        public List<Col> col2 { get; set; }
    }
}
