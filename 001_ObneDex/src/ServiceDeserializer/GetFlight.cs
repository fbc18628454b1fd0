/*
 * Describes the whole JSON reply: GetFlight holds a list of APIresponse entries, and each entry is
 * a set of named page sections. Each section is either a list of leaf types such as LabelText,
 * Header3 or StartingRateCard, or a BodyAndSubs wrapper. That wrapper nests BodyItem, then
 * BodySub, then Body, and ends in Column, Col and LabelText.
 */
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class APIresponse
    {
        public List<LabelText> header2 { get; set; }
        public List<Header3> header3 { get; set; }
        public List<ProgressTracker> progressTracker { get; set; }
        public List<SummaryDetails> details { get; set; }
        public BodyAndSubs detail1BodyAndSub { get; set; }
        public List<DepSummary> depSummary { get; set; }
        public List<StartingRateCard> startingRateCard { get; set; }
        public BodyAndSubs part1BodyAndSubs { get; set; }
        public BodyAndSubs day1Prem { get; set; }
        public BodyAndSubs month1ExtrasBodyandSubs { get; set; }
        public List<DepSummary> month2Summary { get; set; }
        public List<StartingRateCard> arrRateCard { get; set; }
        public BodyAndSubs day2BodyAndSubs { get; set; }
        public List<StartingRateCard> endOfSeqRateCard { get; set; }
        public BodyAndSubs endOfFlightPrem { get; set; }
        public BodyAndSubs month2ExtrasBodyandSubs { get; set; }
        public List<Footnote> footnotes { get; set; }
        /// <summary>
        /// Only this response type has a NoDataMsg list; APIresponseWithTab has none.
        /// </summary>
        public List<NoDataMsg> NoDataMsg { get; set; }

    }

    public class GetFlight
    {
        public IList<APIresponse> APIresponse { get; set; }
    }
}
