/*
 * Drives the grid feature style editor inside a host control that gives it a command handler. The
 * editor lists the layer's scale ranges in a DataGridView and shows the colour style of the
 * current row in its type style editor. It adds a range through an undoable command from its tool
 * bar and reports overlapping theme rules for the current row's range alone. The tests reach
 * controls by name with a recursive Find.
 */
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Gis;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Xunit;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class GridFeatureStyleEditorTests
    {
        // the palette's control that hands the editors their command handler; outside a form it counts
        // as shown, so the editor fills its scale range list as it does in the shown palette
        private class CommandHost : UserControl, ICommandHandlerSource
        {
            /// <summary>
            /// The tests read UndoableDescription from this handler and undo the added range
            /// through it.
            /// </summary>
            public readonly CommandHandler Handler = new CommandHandler();

            public CommandHandler GetCommandHandler()
            {
                return Handler;
            }
        }

        private static GridLayerDefinition TerrainLayer()
        {
            // The two ranges meet at 10000: the first starts at 0 and the second ends at 1e12.
            var layer = new GridLayerDefinition { FeatureName = "Terrain" };
            layer.GridScaleRanges.Add(new GridScaleRange { MinScale = 0, MaxScale = 10000 });
            layer.GridScaleRanges.Add(new GridScaleRange { MinScale = 10000, MaxScale = 1e12 });
            return layer;
        }

        private static MgdGisGrid HeightGrid()
        {
            var grid = new MgdGisGrid();
            // The grid has one band named Height with values from 0 to 100, and the rule filters
            // below name the same band.
            grid.Bands.Add(new MgdGisBand { Name = "Height", MinZ = 0, MaxZ = 100 });
            return grid;
        }

        [Fact]
        public void TheGridFeatureStyleEditorListsTheLayersScaleRangesShowsTheChosenOneAndAddsARangeThroughAnUndoableCommand()
        {
            GridLayerDefinition layer = TerrainLayer();
            using (var host = new CommandHost())
            {
                var editor = new GridFeatureStyleEditor();
                host.Controls.Add(editor);
                editor.SetContents(layer, HeightGrid());
                Control list = editor.Controls.Find("scaleRangeCollectionEditor", true)[0];
                var rows = (DataGridView)list.Controls.Find("dataGrid", true)[0];

                // Column 0 holds the minimum and column 1 the maximum, so the shared 10000 is row
                // 0's maximum and row 1's minimum.
                Assert.Equal(2, rows.Rows.Count);
                Assert.Equal(10000.0, rows[1, 0].Value);
                Assert.Equal(10000.0, rows[0, 1].Value);
                // the band style editor opens on the first range
                Assert.Same(layer.GridScaleRanges[0].ColorStyle, editor.FeatureTypeStyleEditor.CurrentColorStyle);

                // Moving the current cell to row 1 switches the shown colour style to the second
                // range's.
                rows.CurrentCell = rows[0, 1];
                Assert.Same(layer.GridScaleRanges[1].ColorStyle, editor.FeatureTypeStyleEditor.CurrentColorStyle);

                var toolBar = (ToolStrip)list.Controls.Find("toolBar", true)[0];
                // Mono's PerformClick raises no ItemClicked, so the click is handed to the tool bar as a mouse click would be
                typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(toolBar, new object[] { new ToolStripItemClickedEventArgs(toolBar.Items["addButton"]) });
                // The add goes into both the layer's range list and the grid, and it is recorded
                // on the handler under the insert description.
                Assert.Equal(3, layer.GridScaleRanges.Count);
                Assert.Equal(3, rows.Rows.Count);
                Assert.Equal(Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString("ScaleRangeCollectionEditor.InsertRange"), host.Handler.UndoableDescription);
                // the added range is chosen and shown; it has no maximum yet, which its row tells
                Assert.Same(layer.GridScaleRanges[2].ColorStyle, editor.FeatureTypeStyleEditor.CurrentColorStyle);
                // The new row carries error text because its range has no maximum.
                Assert.NotEqual("", rows.Rows[2].ErrorText);

                // Undo removes the added range from both the layer and the grid.
                host.Handler.Undo();
                Assert.Equal(2, layer.GridScaleRanges.Count);
                Assert.Equal(2, rows.Rows.Count);
            }
        }

        [Fact]
        public void TheGridFeatureStyleEditorFindsOverlappingThemeRulesInTheChosenRangeOnly()
        {
            GridLayerDefinition layer = TerrainLayer();
            // Each range gets a rule from 0 to below 50, and only the second also gets 40 to 100,
            // so the overlap exists in that range alone.
            foreach (GridScaleRange range in layer.GridScaleRanges)
            {
                range.ColorStyle = new GridColorStylization();
                range.ColorStyle.ColorRules.Add(new GridColorRule { Filter = "(Height(Height) >= 0) AND (Height(Height) < 50)", Color = new GridColor { ExplicitColor = "FF0000FF" } });
            }
            // the second range's rules overlap between 40 and 50
            layer.GridScaleRanges[1].ColorStyle.ColorRules.Add(new GridColorRule { Filter = "(Height(Height) >= 40) AND (Height(Height) <= 100)", Color = new GridColor { ExplicitColor = "FF00FF00" } });
            using (var host = new CommandHost())
            {
                var editor = new GridFeatureStyleEditor();
                host.Controls.Add(editor);
                editor.SetContents(layer, HeightGrid());
                var rows = (DataGridView)editor.Controls.Find("scaleRangeCollectionEditor", true)[0].Controls.Find("dataGrid", true)[0];

                // Row 0 is current after SetContents, so no conflict is reported until the current
                // cell moves to row 1.
                Assert.False(editor.RulesOfCurrentRowHasConflict());
                rows.CurrentCell = rows[0, 1];
                Assert.True(editor.RulesOfCurrentRowHasConflict());
            }
        }
    }
}
