/*
 * A tab made of a TabTitle list and a link string.
 */
using System;
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class Tab
    {
        public List<TabTitle> title { get; set; }
        public String link { get; set; }
    }
}
