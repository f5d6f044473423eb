/*
 * Exercises the studio's editing commands and helpers directly, without opening their editors.
 * Each test builds the smallest model a command needs and runs it. Where the command has an undo,
 * the test checks that Undo restores the model. The Host control supplies a command handler, and
 * the layout properties control is placed under it before it is given a layout.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Autodesk.Gis.DwfToolkit;
using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy;
using Autodesk.MisaLor.Studio.UI.LoadProcedureEditors;
using Autodesk.MisaLor.Studio.UI.MapEditor;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Theming;
using Autodesk.MisaLor.Studio.UI.SymbolLibraryEditor;
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor;
using Xunit;

namespace Autodesk.MisaLor.Studio.UI.Tests
{
    /// <summary>Edits and their undo in the studio's editors.</summary>
    public class StudioEditorTests
    {
        /// <summary>
        /// A parent control that offers a CommandHandler through ICommandHandlerSource to the
        /// control placed in it.
        /// </summary>
        private class Host : UserControl, ICommandHandlerSource
        {
            private readonly CommandHandler handler = new CommandHandler();
            public CommandHandler GetCommandHandler() { return handler; }
        }

        [Fact]
        public void QuantilesOfTenValuesInThreeRulesHoldThreeThreeAndFourValues()
        {
            // The split reads no state of the dialog, whose constructor needs a whole layer.
            var dialog = (CompositeThemingDialog)FormatterServices.GetUninitializedObject(typeof(CompositeThemingDialog));
            // No constructor ran, so the finalizer is kept from running on the half-made form.
            GC.SuppressFinalize(dialog);
            double[] values = Enumerable.Range(1, 10).Select(v => (double)v).ToArray();

            // Ten values, a range of 0 to 100 and three rules; rule i is taken to hold the values
            // above breaks[i-1] and up to breaks[i].
            double[] breaks = dialog.CreateQuantileCategories(values, 0, 100, 3);

            // Ten values do not split evenly into three, so the last bucket takes the extra one:
            // 3, 3, 4.
            Assert.Equal(new[] { 3, 3, 4 }, new[] { 1, 2, 3 }.Select(
                i => values.Count(v => v > breaks[i - 1] && v <= breaks[i])).ToArray());
        }

        [Fact]
        public void UndoingAnAddTakesTheSymbolsOutOfTheDrawingLibraryToo()
        {
            // A unique temp name keeps runs apart. The file is deleted right after FromImage, so
            // the drawing must not need it later.
            string image = Path.Combine(Path.GetTempPath(), "UndoneAdd_" + Guid.NewGuid().ToString("N") + ".png");
            using (var bitmap = new Bitmap(4, 4))
                bitmap.Save(image);
            DwfSymbol drawing = DwfSymbol.FromImage(image);
            File.Delete(image);
            var library = new SymbolLibrary();
            var drawings = new DwfSymbolLibrary();
            // One command adds to both libraries: the symbol entries to the library and the
            // drawings to the drawing library.
            var add = new SymbolLibrary.AddSymbolsCommand(library, new ArrayList { new Symbol(drawing.Name, drawing.Name, null) },
                drawings, new ArrayList { drawing }, "Symbols", "add");

            add.Execute();
            Assert.Same(drawing, drawings.GetSymbol(drawing.Name));
            // Undo must take the symbols out of both libraries, not just the symbol list.
            add.Undo();

            Assert.Empty(library);
            Assert.Null(drawings.GetSymbol(drawing.Name));
        }

        [Fact]
        public void TheLayoutPropertiesTakeASecondLayoutAndFollowIt()
        {
            using (var host = new Host())
            {
                var properties = new WebLayoutProperties();
                host.Controls.Add(properties);
                properties.WebLayout = new WebLayout();

                var second = new WebLayout();
                // The control is given a second layout, and a title set on that layout afterwards
                // must show in the title box. So the control follows the layout it was last given.
                properties.WebLayout = second;
                second.Title = "Second";

                Assert.Equal("Second", properties.Controls.Find("textBoxViewerTitle", true).Single().Text);
            }
        }

        [Fact]
        public void UndoingARemovalOfFilesPickedInNameOrderPutsThemBackInPlace()
        {
            ShpLoadProcedureProxy proxy = new ShpLoadProcedureProxy(new ShpLoadProcedure());
            proxy.SourceFilesAdd("z.shp");
            proxy.SourceFilesAdd("m.shp");
            proxy.SourceFilesAdd("a.shp");
            // The sorted list box hands the selection over in name order.
            SourceFilesControl.RemoveFilesCommand remove =
                new SourceFilesControl.RemoveFilesCommand(proxy, new ArrayList { "a.shp", "z.shp" }, "remove");

            remove.Execute();
            remove.Undo();

            // The original order z, m, a is back.
            Assert.Equal(new[] { "z.shp", "m.shp", "a.shp" },
                new[] { proxy.SourceFilesGetItem(0), proxy.SourceFilesGetItem(1), proxy.SourceFilesGetItem(2) });
        }

        [Fact]
        public void AMapDescriptionIsAddedToMetadataThatHoldsOtherContent()
        {
            // The third argument is existing metadata; the description is added beside that
            // content, not in place of it.
            string xml = MetadataUtil.SetElementValue("MapDescription", "Town roads", "<Source>survey</Source>");

            Assert.Contains("<MapDescription>Town roads</MapDescription>", xml);
            Assert.Contains("survey", xml);
        }

        [Fact]
        public void UndoingTheMoveOfATopLevelGroupLeavesItWithoutAParent()
        {
            MdfMapDefinition map = new MdfMapDefinition("Town", "");
            MdfMapLayerGroup roads = new MdfMapLayerGroup("Roads");
            map.LayerGroups.Add(roads);
            map.LayerGroups.Add(new MdfMapLayerGroup("Base"));
            // Image index 0 marks the root node, 1 a group node, as the layer tree builds them.
            TreeNode root = new TreeNode("Map (2 groups, 0 layers)", 0, 0);
            TreeNode roadsNode = new TreeNode("Roads", 1, 1);
            root.Nodes.Add(roadsNode);
            root.Nodes.Add(new TreeNode("Base", 1, 1));

            // The command works from the group's tree node and the map info together.
            MoveGroupCommand move = new MoveGroupCommand(new MapDefInfo(map), roadsNode, "Base", "move");
            move.Execute();
            Assert.Equal("Base", roads.Group);
            move.Undo();

            // A top-level group has an empty Group, and undo restores that empty string; null
            // would fail this assert.
            Assert.Equal("", roads.Group);
        }

        [Fact]
        public void AMoveOfALayerToAPositionPastTheLastKeepsEveryLayerInTheMap()
        {
            MdfMapDefinition map = new MdfMapDefinition("Town", "");
            map.Layers.Add(new MdfMapLayer("Roads", "Library://Town/Roads.LayerDefinition"));
            map.Layers.Add(new MdfMapLayer("Parcels", "Library://Town/Parcels.LayerDefinition"));

            // After the layer is taken out, the last position of the shortened list is 1.
            new MoveLayerCommand(new MapDefInfo(map), 0, 2, null, "move").Execute();

            // The target past the end loses neither layer, and Roads is still ahead of Parcels.
            Assert.Equal(new[] { "Roads", "Parcels" }, map.Layers.Cast<MdfMapLayer>().Select(l => l.Name));
        }
    }
}
