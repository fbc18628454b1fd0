/*
 * Tab data nests from the outside in as TabEngine, APIresponseTab, Tab, TabTitle. APIresponseTab
 * pairs a list of tabs with a selected string, and TabEngine wraps a list of those.
 */
using System;
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class APIresponseTab
    {
        public List<Tab> tabs { get; set; }
        public String selected { get; set; }
    }
    public class TabEngine
    {
        public List<APIresponseTab> APIresponse { get; set; }
    }
}
