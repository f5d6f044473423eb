/*
 * Exercises the grid theming dialog, which splits a band's height span into colour rules. Each
 * test feeds it a layer, grid, band and style through SetContents, sets NumRules, then calls the
 * private okButton_Click or Apply by reflection. OK only queues a command on the CommandHandler:
 * the rules change on ApplyPendingCommand, and a single Undo reverses the whole change. Each test
 * removes the dialog from the shared IdleManager before it is disposed.
 */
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
            // A span of 0 to 100 split into four rules gives ranges 25 wide, with breaks at 0, 25,
            // 50, 75 and 100.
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
                // The style stays unchanged until the queued command is applied here.
                handler.ApplyPendingCommand();

                Assert.Equal(4, style.ColorRules.Count);
                Assert.Equal("(Height(Height) >= 0) AND (Height(Height) < 25)", style.ColorRules[0].Filter);
                // Every range but the last is half-open, taking its lower break in and leaving its
                // upper break out.
                Assert.Equal("(Height(Height) >= 50) AND (Height(Height) < 75)", style.ColorRules[2].Filter);
                // the last range takes the band's maximum in
                Assert.Equal("(Height(Height) >= 75) AND (Height(Height) <= 100)", style.ColorRules[3].Filter);
                // The two end ranges must get different colours, so the theme actually spreads
                // over the rules.
                Assert.NotEqual(style.ColorRules[0].Color.ExplicitColor, style.ColorRules[3].Color.ExplicitColor);
                // The handler now holds the applied command as its undo step.
                Assert.True(handler.Undoable);

                // The style started empty, so undoing leaves no rules at all.
                handler.Undo();
                Assert.Empty(style.ColorRules);
                // The dialog is taken off the shared idle manager so that its idle work does not
                // run after the dialog is disposed.
                IdleManager.Instance().RemoveIdle(dialog);
            }
        }

        [Fact]
        public void ApplyingOverAnExistingColourThemeIsUndoneInOneStepBackToTheOldRule()
        {
            var band = new MgdGisBand { Name = "Height", MinZ = 0, MaxZ = 100 };
            var grid = new MgdGisGrid();
            grid.Bands.Add(band);
            var style = new GridColorStylization();
            // One existing rule covers the whole band; the dialog is to replace it with four.
            var old = new GridColorRule { Filter = "(Height(Height) >= 0) AND (Height(Height) <= 100)", Color = new GridColor { ExplicitColor = "FF00FF00" } };
            style.ColorRules.Add(old);
            var handler = new CommandHandler();
            using (var dialog = new GisGridThemingDialog(handler))
            {
                dialog.SetContents(new GridLayerDefinition { FeatureName = "Terrain" }, grid, band, style);
                dialog.NumRules = 4;

                typeof(GisGridThemingDialog).GetMethod("okButton_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(dialog, new object[] { null, EventArgs.Empty });
                handler.ApplyPendingCommand();
                Assert.Equal(4, style.ColorRules.Count);

                handler.Undo();
                // A single Undo removes all four new rules and brings back the very same rule
                // object, not a copy.
                Assert.Same(old, Assert.Single(style.ColorRules));
                IdleManager.Instance().RemoveIdle(dialog);
            }
        }

        [Fact]
        public void TheStandardDeviationMethodMakesTheRequestedNumberOfRules()
        {
            // the range is wide enough that no break is clipped: the breaks lie a deviation apart around the mean
            var band = new MgdGisBand { Name = "Height", MinZ = -1000, MaxZ = 1000, Values = new double[,] { { 0, 25, 50, 75, 100 } } };
            var grid = new MgdGisGrid();
            grid.Bands.Add(band);
            var style = new GridColorStylization();
            using (var dialog = new GisGridThemingDialog(new CommandHandler()))
            {
                dialog.SetContents(new GridLayerDefinition { FeatureName = "Terrain" }, grid, band, style);
                // Index 1 of the private distribution combo box selects the standard deviation
                // method that this test is named after.
                dialog.NumRules = 4;
                ((System.Windows.Forms.ComboBox)typeof(GisGridThemingDialog).GetField("distributionComboBox", BindingFlags.Instance | BindingFlags.NonPublic)
                    .GetValue(dialog)).SelectedIndex = 1;

                // Apply is called directly, without OK, so the rules change at once and no command
                // is queued.
                typeof(GisGridThemingDialog).GetMethod("Apply", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, null);

                Assert.Equal(4, style.ColorRules.Count);
                // For the values 0, 25, 50, 75 and 100 the mean is 50 and the population variance
                // is (2500 + 625 + 0 + 625 + 2500) / 5 = 1250. The third rule therefore runs from
                // the mean to one deviation above it, and the "R" format reproduces the exact
                // double text in the filter.
                Assert.Equal("(Height(Height) >= 50) AND (Height(Height) < " + (50 + Math.Sqrt(1250)).ToString("R") + ")", style.ColorRules[2].Filter);
                IdleManager.Instance().RemoveIdle(dialog);
            }
        }
    }
}
