/*
 * Exercises the parser that turns grid colour rule filters, made of Type(band) comparisons, into
 * value buckets. It also covers the helpers that keep those buckets in step with the
 * GridColorStylization rules they came from. Parse gives null for a filter it cannot read and
 * throws for rules over different bands or for overlapping ranges. Setting a bucket's Filter to a
 * typed range such as "10 - 50" rewrites the underlying rule's filter. UpdateDefaultRules,
 * EliminateOverlappedBoundaries and FixBoundaryBeforeDelete edit the rule list directly around
 * shared boundary values.
 */
using System;
using System.Linq;
using Autodesk.Gis;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Autodesk.Spatial.Studio.UI.StyleEditor.Columns.Util;
using Xunit;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class GridColorRuleTests
    {
        /// <summary>
        /// Builds a rule with an empty legend label and the given explicit colour string.
        /// </summary>
        private static GridColorRule Rule(string filter, string color = "FFFF0000")
        {
            return new GridColorRule { Filter = filter, LegendLabel = "", Color = new GridColor { ExplicitColor = color } };
        }

        /// <summary>
        /// The filters are added in order to one stylization and parsed as a whole list, so the
        /// band and overlap checks run across all of them.
        /// </summary>
        private static GisGridColorRules Parse(params string[] filters)
        {
            var style = new GridColorStylization();
            foreach (string filter in filters)
                style.ColorRules.Add(Rule(filter));
            return new GisGridColorRuleParser().Parse(style.ColorRules);
        }

        [Fact]
        public void GridFiltersParseIntoBucketsThatHoldTheirValues()
        {
            // Spelling and spacing vary between the filters: the second uses lower-case height and
            // no space before the operator, and the empty third filter becomes the default rule.
            GisGridColorRules rules = Parse("(Height(Band 1) >= 100 And Height(Band 1) < 200)", "( height (Band 1)>300 )", "");

            Assert.Equal("Height", rules.Type);
            Assert.Equal("Band 1", rules.BandName);
            var range = (GisGridColorRule)rules.Items[0];
            var above = (GisGridColorRule)rules.Items[1];
            var other = (GisGridColorRule)rules.Items[2];
            // Following >= and <, the first bucket takes 100 and refuses 200, and its Filter shows
            // the bounds as "100 - 200".
            Assert.True(range.IsValueInBucket(100));
            Assert.False(range.IsValueInBucket(200));
            Assert.Equal("100 - 200", range.Filter);
            // The strict > leaves 300 itself outside, while any larger value, such as 1e6, falls
            // inside.
            Assert.False(above.IsValueInBucket(300));
            Assert.True(above.IsValueInBucket(1e6));
            Assert.True(other.IsDefault);
            Assert.Equal(GisGridColorRule.DEFAULT_STRING, other.Filter);
        }

        /// <summary>
        /// Each case breaks the grammar in one way: an unknown type, a doubled bracket around the
        /// band, two lower bounds, two types in one filter, or a missing operator.
        /// </summary>
        [Theory]
        [InlineData("Depth(b) > 1")]
        [InlineData("Height((b)) > 1")]
        [InlineData("Height(b) > 5 And Height(b) > 9")]
        [InlineData("Height(b) >= 1 And Slope(b) < 9")]
        [InlineData("Height(b) 5")]
        public void AFilterOutsideTheGrammarGivesNoRule(string filter)
        {
            Assert.Null(new GisGridColorRuleParser().Parse(Rule(filter)));
        }

        [Fact]
        public void AFilterWithAMistypedAndClauseGivesNoRule()
        {
            // A misspelt type in the second clause is enough for the whole filter to give no rule.
            Assert.Null(new GisGridColorRuleParser().Parse(Rule("(Height(b) >= 1 And Hieght(b) < 9)")));
        }

        [Fact]
        public void RulesOverDifferentBandsOrOverlappingRangesAreRefused()
        {
            // In the first case the bands a and b differ; in the second, the range 1 to 9 overlaps
            // the values below 5.
            Assert.Throws<Exception>(() => Parse("(Height(a) < 5)", "(Height(b) > 9)"));
            Assert.Throws<Exception>(() => Parse("(Height(a) < 5)", "(Height(a) >= 1 And Height(a) <= 9)"));
        }

        [Fact]
        public void ATypedRangeRewritesTheRuleFilterUnlessItOverlapsAnother()
        {
            var style = new GridColorStylization();
            style.ColorRules.Add(Rule("(Height(elev) >= 0 And Height(elev) <= 100)"));
            style.ColorRules.Add(Rule("(Height(elev) > 500)"));
            GisGridColorRules rules = new GisGridColorRuleParser().Parse(style.ColorRules);
            var first = (GisGridColorRule)rules.Items[0];

            // A typed "low - high" range is written back with both bounds inclusive and no spaces
            // around the operators.
            first.Filter = "10 - 50";
            Assert.Equal("(Height(elev)>=10 And Height(elev)<=50)", style.ColorRules[0].Filter);

            // "400 - 600" would overlap the second rule's values above 500, and "fifty" is not a
            // number. Both throw and leave the bucket and the rule as they were.
            Assert.Throws<Exception>(() => first.Filter = "400 - 600");
            Assert.Throws<Exception>(() => first.Filter = "fifty");
            Assert.Equal("10 - 50", first.Filter);
            Assert.Equal("(Height(elev)>=10 And Height(elev)<=50)", style.ColorRules[0].Filter);

            // The default string turns the rule into the else rule, whose filter is empty.
            first.Filter = GisGridColorRule.DEFAULT_STRING;
            Assert.Equal("", style.ColorRules[0].Filter);
        }

        [Fact]
        public void ASingleValueRuleTakesATypedRangeThatTouchesTheNextRuleAndLeavesItTheSharedValue()
        {
            var style = new GridColorStylization();
            style.ColorRules.Add(Rule("(Height(elev) = 5)"));
            style.ColorRules.Add(Rule("(Height(elev) >= 10 And Height(elev) <= 20)"));
            GisGridColorRules rules = new GisGridColorRuleParser().Parse(style.ColorRules);
            var first = (GisGridColorRule)rules.Items[0];

            // Typing 5 - 10 makes the first rule touch the next one at 10. The upper bound becomes
            // strict, so 10 stays with the second rule.
            first.Filter = "5 - 10";

            Assert.Equal("(Height(elev)>=5 And Height(elev)<10)", style.ColorRules[0].Filter);
            Assert.False(first.IsValueInBucket(10));
        }

        [Fact]
        public void TheBandRangeNoRuleColoursGetsDefaultRulesBeforeTheElseRule()
        {
            var grid = new MgdGisGrid();
            // MinZ 0 and MaxZ 1000 bound the gaps to fill around the one rule that covers 100 to
            // 200.
            grid.Bands.Add(new MgdGisBand { Name = "elev", MinZ = 0, MaxZ = 1000 });
            var style = new GridColorStylization();
            style.ColorRules.Add(Rule("(Height(elev) >= 100 And Height(elev) <= 200)"));
            style.ColorRules.Add(Rule("", "FF00FF00"));
            style.ColorRules[1].LegendLabel = "Else";

            // New rules fill the gaps from 0 to below 100 and from above 200 to 1000, placed
            // before the else rule. They take the else rule's colour and a label made of LabelText
            // and the range, for example "Elevation 0 - 100".
            GisGridColorRule.UpdateDefaultRules(style, grid, new DefaultRuleInfo { BandName = "elev", FilterType = "Height", LabelText = "Elevation", LabelFormat = 1 });

            string[] filters = style.ColorRules.Select(r => r.Filter).ToArray();
            Assert.Equal(4, filters.Length);
            Assert.Equal("(Height(elev) >= 100 And Height(elev) <= 200)", filters[0]);
            Assert.Contains("(Height(elev)>=0) AND (Height(elev)<100)", filters);
            Assert.Contains("(Height(elev)>200) AND (Height(elev)<=1000)", filters);
            Assert.Equal("", filters[3]);
            GridColorRule gap = style.ColorRules.First(r => r.Filter.StartsWith("(Height(elev)>=0)"));
            Assert.Equal("FF00FF00", gap.Color.ExplicitColor);
            Assert.Equal("Elevation 0 - 100", gap.LegendLabel);
        }

        [Fact]
        public void WithoutAnElseRuleTheGapsTakeTheDefaultColour()
        {
            var grid = new MgdGisGrid();
            // The elev filter below is on Slope and its gap ends at 90, the slope band's MaxZ, not
            // at elev's 10.
            grid.Bands.Add(new MgdGisBand { Name = "elev", MinZ = -10, MaxZ = 10, SlopeBand = new MgdGisBand { Name = "s", MinZ = 0, MaxZ = 90 } });
            var style = new GridColorStylization();
            style.ColorRules.Add(Rule("(Slope(elev) < 45)"));

            // Without an else rule or rule info, the gap takes a fixed default colour and a label
            // with no prefix, " 45 to 90".
            GisGridColorRule.UpdateDefaultRules(style, grid, null);

            Assert.Equal(2, style.ColorRules.Count);
            Assert.Equal("(Slope(elev)>=45) AND (Slope(elev)<=90)", style.ColorRules[1].Filter);
            Assert.Equal("FFC0C0C0", style.ColorRules[1].Color.ExplicitColor);
            Assert.Equal(" 45 to 90", style.ColorRules[1].LegendLabel);
        }

        [Fact]
        public void ANewRangeTouchingAnExistingOneLeavesTheSharedValueToTheExistingRule()
        {
            var style = new GridColorStylization();
            style.ColorRules.Add(Rule("(Height(b) >= 5 And Height(b) <= 8)"));
            style.ColorRules.Add(Rule("(Height(b) >= 2 And Height(b) <= 5)"));
            // Both ranges include 5. The parse passes false as its second argument, and the
            // touching rules are then fixed by index.
            GisGridColorRules rules = new GisGridColorRuleParser().Parse(style.ColorRules, false);

            // The call passes 1 and 1 for the second rule, the one that touches the existing
            // range. Its upper bound at 5 becomes strict, so the shared value stays with the first
            // rule.
            GisGridColorRules.EliminateOverlappedBoundaries(1, 1, rules, style.ColorRules);

            Assert.Equal("(Height(b)>=2) AND (Height(b)<5)", style.ColorRules[1].Filter);
            Assert.False(((GisGridColorRule)rules.Items[1]).IsValueInBucket(5));
        }

        [Fact]
        public void DeletingARuleHandsItsSharedValueBackToTheRuleBelow()
        {
            var style = new GridColorStylization();
            style.ColorRules.Add(Rule("(Height(b) >= 0 And Height(b) < 5)"));
            style.ColorRules.Add(Rule("(Height(b) >= 5 And Height(b) <= 10)"));
            GisGridColorRules rules = new GisGridColorRuleParser().Parse(style.ColorRules);

            // Before rule 1 goes, rule 0's strict upper bound at 5 becomes inclusive, so 5 is
            // still covered afterwards.
            GisGridColorRules.FixBoundaryBeforeDelete(1, rules, style.ColorRules);

            Assert.Equal("(Height(b)>=0) AND (Height(b)<=5)", style.ColorRules[0].Filter);
        }

        [Fact]
        public void AFilterKeepsItsPointDecimalsUnderACommaCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // German culture uses a comma as the decimal separator, so the display and parsing of
            // values can be checked against the points in the filter text.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var style = new GridColorStylization();
                style.ColorRules.Add(Rule("(Height(elev) >= 0.5 And Height(elev) < 2.5)"));
                GisGridColorRules rules = new GisGridColorRuleParser().Parse(style.ColorRules);
                var first = (GisGridColorRule)rules.Items[0];

                // The bucket shows its bounds in the current culture, while the tested values stay
                // doubles: 0.25 lies below the inclusive 0.5 and 2.25 lies below the strict 2.5.
                Assert.Equal("0,5 - 2,5", first.Filter);
                Assert.False(first.IsValueInBucket(0.25));
                Assert.True(first.IsValueInBucket(2.25));

                // a typed range is shown in the user's culture and written back with points
                first.Filter = "1,5 - 3";
                // The typed 1,5 is read in the current culture and written back with a point, and
                // parsing the rule again shows it with a comma.
                Assert.Equal("(Height(elev)>=1.5 And Height(elev)<=3)", style.ColorRules[0].Filter);
                Assert.Equal("1,5 - 3", ((GisGridColorRule)new GisGridColorRuleParser().Parse(style.ColorRules).Items[0]).Filter);
            }
            finally
            {
                // Restoring the thread's culture keeps later tests from running under German
                // number formats.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
