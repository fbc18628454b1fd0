/*
 * Builds pay-page views from hand-made service objects and checks how each text style lands on the
 * drawn Xamarin.Forms controls. Style values arrive as strings, such as bold "true", size "15" and
 * hex colours. Each test builds one view, finds its controls by name and compares their colour,
 * font, size, decoration or alignment.
 */
using System.Collections.Generic;
using ObneDex.ServiceDeserializer;
using ObneDex.Views;
using Xamarin.Forms;
using Xunit;
using Style = ObneDex.ServiceDeserializer.Style;

namespace ObneDex.Tests
{
    /// <summary>The service's text styles as the pay pages' views draw them.</summary>
    [Collection("In process")]
    public class StyleTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so the start call runs before each one; the
        /// shared collection keeps these tests from running in parallel.
        /// </summary>
        public StyleTests()
        {
            InProcess.Start();
        }

        /// <summary>
        /// A LabelText holds a list of styles, so this wraps the single style in a one-item list.
        /// </summary>
        static LabelText Styled(string text, Style style) => new LabelText { text = text, style = new List<Style> { style } };

        [Fact]
        public void ARowsTitlesTakeTheirStyles()
        {
            var row = new DutyPeriodCell(new BodyItem
            {
                icon = "",
                title = new List<LabelText>
                {
                    Styled("Training", new Style { color = "#307CC7", bold = "true", size = "15" }),
                    Styled("Recurrent", new Style { strikethrough = "true" }),
                    Styled("Dec 20", new Style { underlinecolor = "#1B954A", textalign = "right" })
                }
            });

            // The three title pieces fill the labels named title, subTitle and thirdTitle in list
            // order, so reordering them changes which assertion sees which style.
            var title = row.FindByName<Label>("title");
            Assert.Equal("Training", title.Text);
            Assert.Equal(Color.FromHex("#307CC7"), title.TextColor);
            Assert.Equal(FontAttributes.Bold, title.FontAttributes);
            Assert.Equal(15, title.FontSize);
            Assert.Equal(TextDecorations.Strikethrough, row.FindByName<Label>("subTitle").TextDecorations);
            Assert.Equal(TextDecorations.Underline, row.FindByName<Label>("thirdTitle").TextDecorations);
            // A textalign of "right" shows up as TextAlignment.End.
            Assert.Equal(TextAlignment.End, row.FindByName<Label>("thirdTitle").HorizontalTextAlignment);
        }

        [Fact]
        public void PiecesOfOneLineAreShownTogetherEachInItsOwnStyle()
        {
            var rateCard = new StartingBaseRate(new StartingRateCard
            {
                leftText = new List<LabelText> { Styled("Base ", new Style { bold = "true" }), Styled("rate", new Style { color = "#FF0000" }) },
                rightText = new List<LabelText> { new LabelText { text = "$150.00" } }
            });

            var spans = rateCard.FindByName<Label>("contentText").FormattedText.Spans;
            // The pieces are joined with no separator, so "Base " needs its trailing space to read
            // "Base rate".
            Assert.Equal("Base rate", rateCard.FindByName<Label>("contentText").FormattedText.ToString());
            Assert.Equal(FontAttributes.Bold, spans[0].FontAttributes);
            Assert.Equal(Color.FromHex("#FF0000"), spans[1].TextColor);
            Assert.Equal("$150.00", rateCard.FindByName<Label>("contentDetail").Text);
        }

        [Fact]
        public void TheMonthlySummaryDrawsItsOwnBarInTheUnderlineColour()
        {
            var header = Styled("Earned", new Style { underlinecolor = "#1B954A" });
            var summary = new MonthlyDutySection(new DepSummary
            {
                title = new List<LabelText> { new LabelText { text = "December 2026" } },
                columns = new List<Column> { new Column { col1 = new List<Col> { new Col { header = new List<LabelText> { header } } } } }
            });

            // Here the underline colour goes to the box, not to the label's decoration, unlike the
            // row's third title.
            Assert.Equal(Color.FromHex("#1B954A"), summary.FindByName<BoxView>("boxEarned").Color);
            Assert.Equal(TextDecorations.None, summary.FindByName<Label>("lblEarned").TextDecorations);
        }
    }
}
