/*
 * Drives the three theme editors, for area, line and point styles, which take a style and a rule
 * count, let the user pick a first and a last colour, and on OK write a colour ramp back into the
 * style's rules. Each test picks red as the first colour and blue as the last through the named
 * colour boxes, then checks that the first rule carries red exactly, the last blue exactly, and
 * that a middle rule lies strictly between them in both red and blue. Edits stay inside the editor
 * until OK, and the point editor gets a style editor context and a layer before its rules are set.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Spatial.Studio.UI.StyleEditor.Theming;
using Xunit;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class ThemeEditorTests
    {
        /// <summary>
        /// Builds a new area rule on each call so that no two rules in a style share fill or stroke
        /// objects, and the ramp has to change each rule's fill on its own.
        /// </summary>
        private static AreaRule Rule()
        {
            return new AreaRule
            {
                AreaSymbolization2D = new AreaSymbolizationFill
                {
                    Fill = new Fill { FillPattern = "Solid", ForegroundColor = "FFFFFFFF", BackgroundColor = "FFFFFFFF" },
                    Stroke = new Stroke { Color = "FF000000", Thickness = "1", Unit = LengthUnit.Points }
                }
            };
        }

        [Fact]
        public void TheThemeAreaEditorRampsTheFillFromTheFirstToTheLastColourAndOkWritesTheRulesBack()
        {
            var style = new AreaTypeStyle();
            for (int i = 0; i < 3; i++)
                style.AreaRules.Add(Rule());
            using (var editor = new ThemeAreaEditor())
            {
                // SetRules takes the style and the number of rules wanted; here 3 equals the rules
                // already present, so OK must leave the count at 3, as checked after the editor
                // closes.
                editor.SetRules(style, 3);
                editor.Show();
                ((Forms.ColorComboBox)editor.Controls.Find("fillForegroundColorComboBox", true)[0]).Color = Color.FromArgb(255, 255, 0, 0);
                ((Forms.ColorComboBox)editor.Controls.Find("lastFillForegroundColorComboBox", true)[0]).Color = Color.FromArgb(255, 0, 0, 255);

                // the edits stay in the editor's copy until OK
                Assert.Equal("FFFFFFFF", style.AreaRules[0].AreaSymbolization2D.Fill.ForegroundColor);
                ((Button)editor.Controls.Find("okButton", true)[0]).PerformClick();
            }

            Assert.Equal(3, style.AreaRules.Count);
            // Colour strings are turned back into Color values so channels can be compared; red
            // goes from 255 to 0 and blue from 0 to 255 over the three rules, so the middle rule
            // may hold neither end value, and a range of 1 to 254 accepts any blend without fixing
            // the step.
            Color first = Autodesk.MisaLor.Studio.UI.Conversion.StringToColor(style.AreaRules[0].AreaSymbolization2D.Fill.ForegroundColor);
            Color middle = Autodesk.MisaLor.Studio.UI.Conversion.StringToColor(style.AreaRules[1].AreaSymbolization2D.Fill.ForegroundColor);
            Color last = Autodesk.MisaLor.Studio.UI.Conversion.StringToColor(style.AreaRules[2].AreaSymbolization2D.Fill.ForegroundColor);
            // The ends match exactly when compared as ARGB integers, which checks the alpha
            // channel of each end as well.
            Assert.Equal(Color.FromArgb(255, 255, 0, 0).ToArgb(), first.ToArgb());
            Assert.Equal(Color.FromArgb(255, 0, 0, 255).ToArgb(), last.ToArgb());
            // the middle rule lies between the two ends
            Assert.InRange(middle.R, 1, 254);
            Assert.InRange(middle.B, 1, 254);
        }

        [Fact]
        public void TheThemeLineEditorRampsTheStrokeFromTheFirstToTheLastColourAndOkWritesTheRulesBack()
        {
            var style = new LineTypeStyle();
            for (int i = 0; i < 3; i++)
            {
                var rule = new LineRule();
                // Every stroke starts with the same colour, so a different colour after OK can
                // only come from the ramp.
                rule.LineSymbolization2Ds.Add(new Stroke { Color = "FF000000", Thickness = "1", Unit = LengthUnit.Points, LineStyle = "Solid" });
                style.LineRules.Add(rule);
            }
            using (var editor = new ThemeLineEditor())
            {
                editor.SetRules(style, 3);
                editor.Show();
                ((Forms.ColorComboBox)editor.Controls.Find("firstColorComboBox", true)[0]).Color = Color.FromArgb(255, 255, 0, 0);
                ((Forms.ColorComboBox)editor.Controls.Find("lastColorComboBox", true)[0]).Color = Color.FromArgb(255, 0, 0, 255);

                // While the editor is open the first rule still has its starting colour, which
                // shows the edit has not reached the style yet.
                Assert.Equal("FF000000", style.LineRules[0].LineSymbolization2Ds[0].Color);
                ((Button)editor.Controls.Find("okButton", true)[0]).PerformClick();
                // the editor's idle work is not left behind for the tests that run after this one
                Autodesk.Spatial.Studio.UI.StyleEditor.IdleManager.Instance().RemoveIdle(editor);
            }

            // The same ramp check as for areas, applied to the first stroke of each line rule.
            Color first = Autodesk.MisaLor.Studio.UI.Conversion.StringToColor(style.LineRules[0].LineSymbolization2Ds[0].Color);
            Color middle = Autodesk.MisaLor.Studio.UI.Conversion.StringToColor(style.LineRules[1].LineSymbolization2Ds[0].Color);
            Color last = Autodesk.MisaLor.Studio.UI.Conversion.StringToColor(style.LineRules[2].LineSymbolization2Ds[0].Color);
            Assert.Equal(Color.FromArgb(255, 255, 0, 0).ToArgb(), first.ToArgb());
            Assert.Equal(Color.FromArgb(255, 0, 0, 255).ToArgb(), last.ToArgb());
            Assert.InRange(middle.R, 1, 254);
            Assert.InRange(middle.B, 1, 254);
        }

        [Fact]
        public void TheThemePointEditorRampsTheMarkFillFromTheFirstToTheLastColourAndOkWritesTheRulesBack()
        {
            var style = new PointTypeStyle();
            for (int i = 0; i < 3; i++)
            {
                // Each point rule carries its own mark with a solid fill, so the ramp is read from
                // the mark's fill foreground colour.
                style.PointRules.Add(new PointRule
                {
                    PointSymbolization2D = new PointSymbolization2D
                    {
                        Symbol = new MarkSymbol { Shape = Shape.Circle, SizeX = "10", SizeY = "10", Rotation = "0", Fill = new Fill { FillPattern = "Solid", ForegroundColor = "FFFFFFFF" }, Edge = new Stroke { Color = "FF000000" } }
                    }
                });
            }
            using (var editor = new ThemePointEditor())
            {
                // Context and layer are set first, then the rules, then Show, so the mark editor's
                // first load happens with both already in place.
                editor.StyleEditorContext = new Autodesk.MisaLor.Studio.UIContext.StudioStyleEditorContext(null, null);
                editor.Layer = new VectorLayerDefinition();
                // the theming dialog hands the rules in before it shows the editor: the mark editor's first load sets its colours on them
                editor.SetRules(style, 3);
                editor.Show();
                ((Forms.ColorComboBox)editor.Controls.Find("fillColorComboBox", true)[0]).Color = Color.FromArgb(255, 255, 0, 0);
                ((Forms.ColorComboBox)editor.Controls.Find("lastFillColorComboBox", true)[0]).Color = Color.FromArgb(255, 0, 0, 255);

                // Until OK, the style's first mark keeps the fill colour it was built with.
                Assert.Equal("FFFFFFFF", ((MarkSymbol)style.PointRules[0].PointSymbolization2D.Symbol).Fill.ForegroundColor);
                ((Button)editor.Controls.Find("okButton", true)[0]).PerformClick();
            }

            Color first = Autodesk.MisaLor.Studio.UI.Conversion.StringToColor(((MarkSymbol)style.PointRules[0].PointSymbolization2D.Symbol).Fill.ForegroundColor);
            Color middle = Autodesk.MisaLor.Studio.UI.Conversion.StringToColor(((MarkSymbol)style.PointRules[1].PointSymbolization2D.Symbol).Fill.ForegroundColor);
            Color last = Autodesk.MisaLor.Studio.UI.Conversion.StringToColor(((MarkSymbol)style.PointRules[2].PointSymbolization2D.Symbol).Fill.ForegroundColor);
            Assert.Equal(Color.FromArgb(255, 255, 0, 0).ToArgb(), first.ToArgb());
            Assert.Equal(Color.FromArgb(255, 0, 0, 255).ToArgb(), last.ToArgb());
            Assert.InRange(middle.R, 1, 254);
            Assert.InRange(middle.B, 1, 254);
        }

        [Fact]
        public void TheThemePointEditorLoadsAMarkWithoutFillOrEdgeAndMakesTheRequestedRulesFromOneRule()
        {
            // A mark with only a shape, and no fill, edge, size or rotation, is loaded first with
            // a count of 1; the test gets past this step only if loading such a bare mark does not
            // throw.
            var bare = new PointTypeStyle();
            bare.PointRules.Add(new PointRule { PointSymbolization2D = new PointSymbolization2D { Symbol = new MarkSymbol { Shape = Shape.Circle } } });
            var style = new PointTypeStyle();
            style.PointRules.Add(new PointRule
            {
                PointSymbolization2D = new PointSymbolization2D
                {
                    Symbol = new MarkSymbol { Shape = Shape.Circle, SizeX = "10", SizeY = "10", Rotation = "0", Fill = new Fill { FillPattern = "Solid", ForegroundColor = "FFFFFFFF" }, Edge = new Stroke { Color = "FF000000" } }
                }
            });
            using (var editor = new ThemePointEditor())
            {
                editor.StyleEditorContext = new Autodesk.MisaLor.Studio.UIContext.StudioStyleEditorContext(null, null);
                editor.Layer = new VectorLayerDefinition();
                editor.SetRules(bare, 1);
                // a new theme asks for more rules than the style holds
                editor.SetRules(style, 3);
                editor.Show();
                ((Forms.ColorComboBox)editor.Controls.Find("fillColorComboBox", true)[0]).Color = Color.FromArgb(255, 255, 0, 0);
                ((Forms.ColorComboBox)editor.Controls.Find("lastFillColorComboBox", true)[0]).Color = Color.FromArgb(255, 0, 0, 255);
                ((Button)editor.Controls.Find("okButton", true)[0]).PerformClick();
            }

            // Asking for 3 rules from a style that holds one makes OK leave three rules, with the
            // ramp's ends on the first and third; the middle rule is not checked here.
            Assert.Equal(3, style.PointRules.Count);
            Color first = Autodesk.MisaLor.Studio.UI.Conversion.StringToColor(((MarkSymbol)style.PointRules[0].PointSymbolization2D.Symbol).Fill.ForegroundColor);
            Color last = Autodesk.MisaLor.Studio.UI.Conversion.StringToColor(((MarkSymbol)style.PointRules[2].PointSymbolization2D.Symbol).Fill.ForegroundColor);
            Assert.Equal(Color.FromArgb(255, 255, 0, 0).ToArgb(), first.ToArgb());
            Assert.Equal(Color.FromArgb(255, 0, 0, 255).ToArgb(), last.ToArgb());
        }
    }
}
