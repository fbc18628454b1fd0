/*
 * Pairs two lists of Col cells, and Body and DepSummary use it for their columns.
 */
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class Column
    {
        public List<Col> col1 { get; set; }
        public List<Col> col2 { get; set; }

    }
}
