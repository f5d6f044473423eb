/*
 * Tests point symbol editing in the style editor. It covers the point editor's OK and undo path,
 * the symbol picker's list of mark shapes and drawing blocks, the mark editor's switch to a block
 * symbol, and the style column opening the point editor. Tests that need a drawing build an
 * in-memory Database, wrap it in a Document made the active document, and set the static
 * StyleEditor.ContextCreator, undoing both in finally blocks. Modal dialogs are driven by
 * Application.Idle handlers that find the visible form, act once behind a flag and click OK,
 * because the call that opens them returns only after they close.
 */
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UIContext;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles;
using Xunit;
using Editor = Autodesk.Spatial.Studio.UI.StyleEditor.StyleEditor;
using SymbolPicker = Autodesk.Spatial.Studio.UI.StyleEditor.SymbolPicker;
using HostApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class PointSymbolTests
    {
        /// <summary>
        /// Hands out a context built from two nulls whatever flag is passed; the two evaluator
        /// properties are plain stored values required by the interface.
        /// </summary>
        private class ContextCreator : IStyleEditorContextCreator
        {
            public IStyleEditorContext GetNewContext(bool mainEvaluator)
            {
                return new StudioStyleEditorContext(null, null);
            }

            public EvaluatorContextBase MainEvaluatorContext { get; set; }
            public EvaluatorContextBase ProviderBasedEvaluatorContext { get; set; }
        }

        [Fact]
        public void ThePointEditorAppliesTheMarkEditedInItsMarkEditorOnOkThroughAnUndoableCommand()
        {
            // A star mark with a green fill and a blue edge; only the fill colour is changed
            // below, so the shape and edge are checked to come through unchanged.
            var rule = new PointRule();
            rule.PointSymbolization2D = new PointSymbolization2D
            {
                Symbol = new MarkSymbol
                {
                    Shape = Shape.Star,
                    Fill = new Fill { FillPattern = "Solid", ForegroundColor = "FF00FF00", BackgroundColor = "FFFFFFFF" },
                    Edge = new Stroke { Color = "FF0000FF", Thickness = "1", Unit = LengthUnit.Points }
                }
            };
            var handler = new CommandHandler();
            using (var editor = new PointEditor(handler))
            {
                // The editor is shown before the rule is set, and the recursive Controls.Find
                // reaches the fill combo box inside the nested mark editor.
                editor.Show();
                editor.Rule = rule;
                var fillColor = (Forms.ColorComboBox)editor.Controls.Find("fillColorComboBox", true)[0];

                fillColor.Color = Color.FromArgb(255, 255, 0, 0);

                // the mark editor edits the point editor's clone; the rule changes only on OK
                Assert.Equal("FF00FF00", ((MarkSymbol)rule.PointSymbolization2D.Symbol).Fill.ForegroundColor);
                ((Button)editor.Controls.Find("okButton", true)[0]).PerformClick();
            }

            var mark = (MarkSymbol)rule.PointSymbolization2D.Symbol;
            // The expected colour goes through the same Conversion.ColorToString the UI uses, not
            // through a hex literal.
            Assert.Equal(Autodesk.MisaLor.Studio.UI.Conversion.ColorToString(Color.FromArgb(255, 255, 0, 0)), mark.Fill.ForegroundColor);
            Assert.Equal(Shape.Star, mark.Shape);
            Assert.Equal("FF0000FF", mark.Edge.Color);
            // The undo entry carries the editor's localized description, so the change went
            // through the handler, not straight into the rule.
            Assert.Equal(LocalizedStringsS.GetString("PointEditor.ApplySymbolization"), handler.UndoableDescription);

            // Undo brings the green fill back into the rule's symbol.
            handler.Undo();

            Assert.Equal("FF00FF00", ((MarkSymbol)rule.PointSymbolization2D.Symbol).Fill.ForegroundColor);
        }

        [Fact]
        public void TheSymbolPickerListsTheMarkShapesAndTheBlocksOfTheActiveDrawing()
        {
            // Builds a drawing in memory and adds two blocks to it, each inserted from an empty
            // database.
            var drawing = new Database(true, false);
            drawing.Insert("Valve", new Database(false, true), false);
            drawing.Insert("Hydrant", new Database(false, true), false);
            var document = new Document(drawing);
            // The picker reads its blocks from the active document, so this document must be
            // active before the picker is built.
            HostApplication.DocumentManager.MdiActiveDocument = document;
            Editor.ContextCreator = new ContextCreator();
            try
            {
                using (var picker = new SymbolPicker())
                {
                    picker.Show();
                    picker.GenerateSymbolList();
                    var list = (ListView)picker.Controls.Find("listView1", true)[0];

                    // Eight items are the six mark shapes plus the drawing's two blocks; the tags
                    // are sorted ordinally so the order the picker fills them in does not matter.
                    Assert.Equal(8, list.Items.Count);
                    Assert.Equal(new[] { "Hydrant", "MarkSymbolCircle", "MarkSymbolCross", "MarkSymbolSquare", "MarkSymbolStar",
                        "MarkSymbolTriangle", "MarkSymbolX", "Valve" }, list.Items.Cast<ListViewItem>().Select(i => (string)i.Tag).OrderBy(t => t, System.StringComparer.Ordinal));

                    // Selecting the item is enough to switch the picker's block and mark
                    // properties; no OK is clicked.
                    list.Items.Cast<ListViewItem>().Single(i => (string)i.Tag == "Valve").Selected = true;

                    Assert.True(picker.IsBlockSymbol);
                    Assert.False(picker.IsMarkSymbol);
                    Assert.Equal("Valve", picker.BlockSymbolName);
                    // The block comes from the active drawing, and the test expects no drawing
                    // name for it.
                    Assert.Equal("", picker.DrawingName);
                }
            }
            finally
            {
                Editor.ContextCreator = null;
                // The drawing is closed in finally, so a failed assertion still leaves no active
                // document behind.
                document.CloseAndDiscard();
            }
        }
            /// <summary>
            /// The symbol button opens the picker modally; the idle handler below selects Valve and
            /// clicks OK while the click is still running.
            /// </summary>
            [Fact]
        public void TheMarkEditorsSymbolButtonTurnsTheMarkIntoTheBlockChosenInThePicker()
        {
            var drawing = new Database(true, false);
            drawing.Insert("Valve", new Database(false, true), false);
            var document = new Document(drawing);
            HostApplication.DocumentManager.MdiActiveDocument = document;
            Editor.ContextCreator = new ContextCreator();
            var symbolization = new PointSymbolization2D
            {
                Symbol = new MarkSymbol { Shape = Shape.Circle, SizeX = "10", SizeY = "10", Rotation = "0", Fill = new Fill { ForegroundColor = "FF00FF00" }, Edge = new Stroke { Color = "FF000000" } }
            };
            // The flag makes the handler act only once, since idle fires again while the picker's
            // modal loop runs.
            bool picked = false;
            System.EventHandler pick = (sender, e) =>
            {
                // Only a visible picker is taken; until the picker shows, the handler returns and
                // waits for the next idle.
                var picker = Application.OpenForms.OfType<SymbolPicker>().FirstOrDefault(f => f.Visible);
                if (picker == null || picked)
                    return;
                picked = true;
                var list = (ListView)picker.Controls.Find("listView1", true)[0];
                list.Items.Cast<ListViewItem>().Single(i => (string)i.Tag == "Valve").Selected = true;
                ((Button)picker.Controls.Find("okButton", true)[0]).PerformClick();
            };
            try
            {
                using (var form = new Form())
                {
                    var editor = new MarkSymbolEditor();
                    form.Controls.Add(editor);
                    form.Show();
                    editor.Symbolization = symbolization;
                    // The handler is attached just before the click and detached in finally, so it
                    // cannot fire during later tests.
                    Application.Idle += pick;
                    try
                    {
                        ((Button)editor.Controls.Find("symbolButton", true)[0]).PerformClick();
                    }
                    finally
                    {
                        Application.Idle -= pick;
                    }
                }
            }
            finally
            {
                Editor.ContextCreator = null;
                document.CloseAndDiscard();
            }

            Assert.True(picked);
            // The symbolization's mark is replaced by a BlockSymbol of the picked block, not
            // merely edited.
            var block = Assert.IsType<BlockSymbol>(symbolization.Symbol);
            Assert.Equal("Valve", block.BlockName);
            Assert.Equal("", block.DrawingName);
        }

        // the studio's style editor form hands its command handler to the grids inside it
        private class StyleForm : Form, ICommandHandlerSource
        {
            /// <summary>
            /// The command handler the grid's style column finds through ICommandHandlerSource and
            /// uses for its undo steps.
            /// </summary>
            public readonly CommandHandler Handler = new CommandHandler();

            public CommandHandler GetCommandHandler()
            {
                return Handler;
            }
        }

        [Fact]
        public void TheStyleColumnOpensThePointEditorForASingleRulePointStyleAndItsOkIsUndoable()
        {
            // A point style with a single rule, the case in which the style column opens the point
            // editor.
            var style = new PointTypeStyle();
            style.PointRules.Add(new PointRule
            {
                PointSymbolization2D = new PointSymbolization2D
                {
                    Symbol = new MarkSymbol { Shape = Shape.Square, SizeX = "10", SizeY = "10", Rotation = "0", Fill = new Fill { ForegroundColor = "FF00FF00" }, Edge = new Stroke { Color = "FF000000" } }
                }
            });
            var table = new DataTable("Styles");
            table.Columns.Add("Style", typeof(object));
            table.Rows.Add(style);
            // The column's MappingName matches the table column, and the table style's MappingName
            // matches the table name, so the DataGrid uses this column for the style cell.
            var column = new FeatureTypeColumnStyle(new StudioStyleEditorContext(null, null), new VectorLayerDefinition(), style) { MappingName = "Style" };
            var tableStyle = new DataGridTableStyle { MappingName = table.TableName };
            tableStyle.GridColumnStyles.Add(column);
            bool edited = false;
            System.EventHandler closeEditor = (sender, e) =>
            {
                // Only a visible point editor is taken, and the flag makes the handler change it
                // once and press OK.
                var editor = Application.OpenForms.OfType<PointEditor>().FirstOrDefault(f => f.Visible);
                if (editor == null || edited)
                    return;
                edited = true;
                ((Forms.ColorComboBox)editor.Controls.Find("fillColorComboBox", true)[0]).Color = Color.FromArgb(255, 255, 0, 0);
                ((Button)editor.Controls.Find("okButton", true)[0]).PerformClick();
            };
            using (var form = new StyleForm())
            {
                var grid = new DataGrid { Dock = DockStyle.Fill };
                grid.TableStyles.Add(tableStyle);
                grid.DataSource = table;
                form.Controls.Add(grid);
                // The handler is attached before the form is shown because showing it opens the
                // editor modally through the grid.
                Application.Idle += closeEditor;
                try
                {
                    // the grid edits its current cell when it gets the focus
                    form.Show();
                }
                finally
                {
                    Application.Idle -= closeEditor;
                }

                // The flag proves the point editor actually opened while the form was being shown.
                Assert.True(edited);
                var mark = (MarkSymbol)style.PointRules[0].PointSymbolization2D.Symbol;
                Assert.Equal(Autodesk.MisaLor.Studio.UI.Conversion.ColorToString(Color.FromArgb(255, 255, 0, 0)), mark.Fill.ForegroundColor);
                // The undo entry lands on the form's handler, which the column reached through the
                // form.
                Assert.Equal(LocalizedStringsS.GetString("PointEditor.ApplySymbolization"), form.Handler.UndoableDescription);

                // Undo brings the original green fill back into the style's rule.
                form.Handler.Undo();

                Assert.Equal("FF00FF00", ((MarkSymbol)style.PointRules[0].PointSymbolization2D.Symbol).Fill.ForegroundColor);
                // The column is disposed explicitly before the form goes away.
                column.Dispose();
            }
        }
    }
}
