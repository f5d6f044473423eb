using System;
using System.Reflection;
using Autodesk.Gis;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Autodesk.Spatial.Studio.UI.StyleEditor.Theming;
using Xunit;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class GridThemingDialogTests
    {
        [Fact]
        public void TheGridThemingDialogSplitsTheBandsHeightsIntoEqualRangesOnOkThroughAnUndoableCommand()
        {
            var layer = new GridLayerDefinition { FeatureName = "Terrain" };
            var band = new MgdGisBand { Name = "Height", MinZ = 0, MaxZ = 100 };
            var grid = new MgdGisGrid();
            grid.Bands.Add(band);
            var style = new GridColorStylization();
            var handler = new CommandHandler();
            using (var dialog = new GisGridThemingDialog(handler))
            {
                dialog.SetContents(layer, grid, band, style);
                dialog.NumRules = 4;

                typeof(GisGridThemingDialog).GetMethod("okButton_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(dialog, new object[] { null, EventArgs.Empty });
                handler.ApplyPendingCommand();

                Assert.Equal(4, style.ColorRules.Count);
                Assert.Equal("(Height(Height) >= 0) AND (Height(Height) < 25)", style.ColorRules[0].Filter);
                Assert.Equal("(Height(Height) >= 50) AND (Height(Height) < 75)", style.ColorRules[2].Filter);
                // the last range takes the band's maximum in
                Assert.Equal("(Height(Height) >= 75) AND (Height(Height) <= 100)", style.ColorRules[3].Filter);
                Assert.NotEqual(style.ColorRules[0].Color.ExplicitColor, style.ColorRules[3].Color.ExplicitColor);
                Assert.True(handler.Undoable);

                handler.Undo();
                Assert.Empty(style.ColorRules);
                IdleManager.Instance().RemoveIdle(dialog);
            }
        }
    }
}
