/*
 * Innermost tab piece: a single text string, held in Tab's title list.
 */
using System;

namespace ObneDex.ServiceDeserializer
{
    public class TabTitle
    {
        public String text { get; set; }
    } 
}
