/*
 * Mirrors GetFlight's reply shape, except that part1BodyAndSubs uses BodyAndSubWithTab, whose
 * items carry rate cards and sub-blocks instead of a Body. Every other section uses the same types
 * as APIresponse, so a change to one of those types affects both replies.
 */
using System.Collections.Generic;

namespace ObneDex.ServiceDeserializer
{
    public class APIresponseWithTab
    {
        public List<LabelText> header2 { get; set; }
        public List<Header3> header3 { get; set; }
        public List<ProgressTracker> progressTracker { get; set; }
        public List<SummaryDetails> details { get; set; }
        public BodyAndSubs detail1BodyAndSub { get; set; }
        public List<DepSummary> depSummary { get; set; }
        public List<StartingRateCard> startingRateCard { get; set; }
        /// <summary>
        /// This section's type is the only one that differs from the matching APIresponse section.
        /// </summary>
        public BodyAndSubWithTab part1BodyAndSubs { get; set; }
        public BodyAndSubs day1Prem { get; set; }
        public BodyAndSubs month1ExtrasBodyandSubs { get; set; }
        public List<DepSummary> month2Summary { get; set; }
        public List<StartingRateCard> arrRateCard { get; set; }
        public BodyAndSubs day2BodyAndSubs { get; set; }
        public List<StartingRateCard> endOfSeqRateCard { get; set; }
        public BodyAndSubs endOfFlightPrem { get; set; }
        public BodyAndSubs month2ExtrasBodyandSubs { get; set; }
        /// <summary>
        /// Unlike APIresponse, no NoDataMsg list follows the footnotes.
        /// </summary>
        public List<Footnote> footnotes { get; set; }

    }

    public class GetFlightWithTab
    {
        public IList<APIresponseWithTab> APIresponse { get; set; }
    }
}
