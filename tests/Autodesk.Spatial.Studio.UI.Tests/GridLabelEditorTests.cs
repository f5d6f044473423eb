/*
 * Checks two grid label editors without showing them. GridLabelEditor sets a colour rule's label
 * text to the chosen band value when OK is handled, through a command on the handler given to its
 * constructor. GridTextSymbolEditor shows a symbol's quoted alignments in its combo boxes without
 * rewriting them.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UI.StyleEditor;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Xunit;
using HorizontalAlignment = Autodesk.Gis.ObjectModels.LayerDefinition.HorizontalAlignment;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class GridLabelEditorTests
    {
        [Fact]
        public void TheGridLabelEditorSetsAGridRulesLabelToTheChosenBandValueOnOkThroughAnUndoableCommand()
        {
            var layer = new GridLayerDefinition { FeatureName = "Terrain" };
            var style = new GridColorStylization();
            var rule = new GridColorRule { Filter = "(Height(Height) >= 0) AND (Height(Height) < 25)" };
            // The label text is a band name in double quotes, and the alignments are names in
            // single quotes, in the form the symbol stores them.
            var label = new TextSymbol { Text = "\"Height\"", HorizontalAlignment = "'Center'", VerticalAlignment = "'Baseline'" };
            rule.Label = label;
            style.ColorRules.Add(rule);
            // The handler is passed to the constructor rather than found in a host, so the test
            // checks Undoable and Undo on it directly.
            var handler = new CommandHandler();
            using (var editor = new GridLabelEditor(handler))
            {
                editor.Layer = layer;
                editor.FeatureTypeStyle = style;
                editor.Rule = rule;

                // the label's text is one of the band values the editor lists: Height, Slope, Aspect
                var property = (ComboBox)editor.Controls.Find("comboBoxProperty", true)[0];
                // Index 1 is Slope in the editor's list of band values.
                property.SelectedIndex = 1;
                // the dialog is not shown, so its OK button's click handler is called as the click would
                typeof(GridLabelEditor).GetMethod("okButton_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(editor, new object[] { null, EventArgs.Empty });

                // The new text keeps the double quotes around the band name, and the command can
                // be undone back to the old text.
                Assert.Equal("\"Slope\"", rule.Label.Text);
                Assert.True(handler.Undoable);
                handler.Undo();
                Assert.Equal("\"Height\"", rule.Label.Text);
            }
        }

        [Fact]
        public void TheGridTextSymbolEditorShowsTheSymbolsAlignmentsAndLeavesThemAsTheyAre()
        {
            var label = new TextSymbol { Text = "\"Height\"", HorizontalAlignment = "'Right'", VerticalAlignment = "'Top'" };
            using (var editor = new GridTextSymbolEditor())
            {
                editor.Layer = new GridLayerDefinition { FeatureName = "Terrain" };
                // Setting the symbol fills both alignment boxes from its quoted values.
                editor.Symbol = label;

                var horizontal = (ComboBox)editor.Controls.Find("horizontalComboBox", true)[0];
                var vertical = (ComboBox)editor.Controls.Find("verticalComboBox", true)[0];
                Assert.Equal(EnumLocalizer.GetDisplayValue(HorizontalAlignment.Right), horizontal.SelectedItem);
                Assert.Equal(EnumLocalizer.GetDisplayValue(Autodesk.Gis.ObjectModels.SymbolDefinition.VerticalAlignment.Top), vertical.SelectedItem);
                // After the boxes are filled, the symbol still holds its quoted alignment strings
                // unchanged.
                Assert.Equal("'Right'", label.HorizontalAlignment);
                Assert.Equal("'Top'", label.VerticalAlignment);
            }
        }
    }
}
