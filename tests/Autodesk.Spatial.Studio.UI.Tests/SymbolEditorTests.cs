/*
 * Drives the line and area symbol editors through their controls, found by name, and checks that
 * edits made in an open editor reach the rule only when OK is clicked. The write goes through the
 * CommandHandler as one undoable command whose description is the editor's localized text, and
 * undoing that command puts back the rule's earlier symbolization.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Xunit;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class SymbolEditorTests
    {
        [Fact]
        public void TheLineEditorEditsACloneAndOkAppliesTheStrokesToTheRuleThroughAnUndoableCommand()
        {
            var rule = new LineRule();
            rule.LineSymbolization2Ds.Add(new Stroke { Color = "FF0000FF", Thickness = "2", Unit = LengthUnit.Points });
            var handler = new CommandHandler();
            using (var editor = new LineEditor(handler))
            {
                editor.Show();
                editor.Rule = rule;
                // Controls.Find with true searches nested controls too, and taking element zero
                // throws if no control of that name exists.
                var colorBox = (Forms.ColorComboBox)editor.Controls.Find("colorComboBox", true)[0];

                colorBox.Color = Color.FromArgb(255, 255, 0, 0);

                // the edit goes to the editor's clone; the rule changes only on OK
                Assert.Equal("FF0000FF", rule.LineSymbolization2Ds[0].Color);
                ((Button)editor.Controls.Find("okButton", true)[0]).PerformClick();
            }

            Assert.Single(rule.LineSymbolization2Ds);
            // The expected colour is built with Conversion.ColorToString rather than written out,
            // so the check does not depend on the string format; the thickness must stay "2"
            // because only the colour was edited.
            Assert.Equal(Autodesk.MisaLor.Studio.UI.Conversion.ColorToString(Color.FromArgb(255, 255, 0, 0)), rule.LineSymbolization2Ds[0].Color);
            Assert.Equal("2", rule.LineSymbolization2Ds[0].Thickness);
            Assert.Equal(LocalizedStringsS.GetString("LineEditor.ApplySymbolization"), handler.UndoableDescription);

            // Undo reverts the whole applied command, so the stroke colour returns to the string
            // it had before the editor opened.
            handler.Undo();

            Assert.Equal("FF0000FF", rule.LineSymbolization2Ds[0].Color);
        }

        [Fact]
        public void ARuleWithoutStrokesGetsTheDefaultStrokeAndOkAppliesIt()
        {
            var rule = new LineRule();
            var handler = new CommandHandler();
            using (var editor = new LineEditor(handler))
            {
                editor.Show();
                // Setting a rule with no strokes makes the editor fill in the default stroke; the
                // OK click that follows, with no edit between, writes exactly that one stroke to
                // the rule.
                editor.Rule = rule;
                ((Button)editor.Controls.Find("okButton", true)[0]).PerformClick();
            }

            Assert.Single(rule.LineSymbolization2Ds);
            Assert.Equal(Autodesk.MisaLor.Studio.UI.DefaultSymbolizations.DefaultStroke().Color, rule.LineSymbolization2Ds[0].Color);
        }

        [Fact]
        public void TheAreaEditorAppliesTheEditedBorderToTheRuleOnOkThroughAnUndoableCommand()
        {
            var rule = new AreaRule();
            rule.AreaSymbolization2D = new AreaSymbolizationFill
            {
                Fill = new Fill { FillPattern = "Solid", ForegroundColor = "FF00FF00", BackgroundColor = "FFFFFFFF" },
                Stroke = new Stroke { Color = "FF0000FF", Thickness = "1", Unit = LengthUnit.Points }
            };
            var handler = new CommandHandler();
            using (var editor = new AreaEditor(handler))
            {
                editor.Show();
                editor.Rule = rule;
                var borderColor = (Forms.ColorComboBox)editor.Controls.Find("borderColorComboBox", true)[0];

                // Only the border colour is changed, so after OK the fill must keep its foreground
                // colour while the stroke takes the new one.
                borderColor.Color = Color.FromArgb(255, 255, 0, 0);

                Assert.Equal("FF0000FF", rule.AreaSymbolization2D.Stroke.Color);
                ((Button)editor.Controls.Find("okButton", true)[0]).PerformClick();
            }

            Assert.Equal(Autodesk.MisaLor.Studio.UI.Conversion.ColorToString(Color.FromArgb(255, 255, 0, 0)), rule.AreaSymbolization2D.Stroke.Color);
            Assert.Equal("FF00FF00", rule.AreaSymbolization2D.Fill.ForegroundColor);
            Assert.Equal(LocalizedStringsS.GetString("AreaEditor.ApplySymbolization"), handler.UndoableDescription);

            handler.Undo();

            Assert.Equal("FF0000FF", rule.AreaSymbolization2D.Stroke.Color);
        }
    }
}
