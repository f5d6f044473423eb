/*
 * Checks that theming a point style fills the rules between a first and a last rule with marks
 * blended from those two. The helpers build rules that each hold a single circle mark of a given
 * colour, size and rotation. The test puts a font symbol in the middle rule and expects it to be
 * replaced by a blended mark.
 */
using System.Drawing;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Theming;
using Xunit;

namespace Autodesk.MisaLor.Studio.UI.Tests
{
    public class RuleInterpolatorTests
    {
        private static PointRule Rule(Symbol symbol)
        {
            return new PointRule { PointSymbolization2D = new PointSymbolization2D { Symbol = symbol } };
        }

        /// <summary>
        /// Foreground and background get the same colour, and size applies to both axes.
        /// </summary>
        private static MarkSymbol Mark(Color color, string size, string rotation)
        {
            return new MarkSymbol
            {
                Shape = Shape.Circle,
                Fill = new Fill { ForegroundColor = Conversion.ColorToString(color), BackgroundColor = Conversion.ColorToString(color) },
                SizeX = size,
                SizeY = size,
                Rotation = rotation,
            };
        }

        [Fact]
        public void AThemedPointStyleSpreadsTheFirstAndLastMarksColourSizeAndRotationOverTheRulesBetween()
        {
            PointTypeStyle style = new PointTypeStyle();
            PointRule first = Rule(Mark(Color.FromArgb(255, 255, 0, 0), "2", "0"));
            PointRule middle = Rule(new FontSymbol { FontName = "Arial", Character = "A" });
            PointRule last = Rule(Mark(Color.FromArgb(255, 0, 0, 255), "10", "90"));
            style.PointRules.Add(first);
            style.PointRules.Add(middle);
            style.PointRules.Add(last);

            // With three rules, the middle one sits halfway between first and last.
            RuleInterpolator.InterpolateSymbolizations(first, last, style);

            MarkSymbol between = Assert.IsType<MarkSymbol>(middle.PointSymbolization2D.Symbol);
            Assert.Equal(Shape.Circle, between.Shape);
            // Halfway from red (255, 0, 0) to blue (0, 0, 255) is 127.5 per channel, expected here
            // as 127.
            Assert.Equal(Conversion.ColorToString(Color.FromArgb(255, 127, 0, 127)), between.Fill.ForegroundColor);
            // Size runs from 2 to 10, so halfway is 6; rotation runs from 0 to 90, giving 45.
            Assert.Equal("6", between.SizeX);
            Assert.Equal("45", between.Rotation);
            // Neither end mark has an edge, and the blended mark has none either.
            Assert.Null(between.Edge);
        }
    }
}
