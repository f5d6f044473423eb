/*
 * Each test starts from a fresh database file, which the constructor creates and Dispose removes,
 * plus core and project fakes. The tests add entries to those fakes' answer dictionaries before
 * routing one command through a new TakeoffCommandsManager. The undo blocks that the manager hands
 * to the core are collected in mPushed. The tests then check those commands, execute some of them
 * by hand against the database, and inspect the entities and markups that the faked instance
 * editor was asked to create.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Compare;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Commands.Undoable.Compare;
using Autodesk.Takeoff.Core.Compare.UI;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Geometry2D;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Types;
using Autodesk.Takeoff.Utilities.UOM;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // Commands routed by the core's commands manager (created as the core creates it, with the takeoff
    // instance) to their handlers: a measurement drawn on the canvas, and a sheet comparison.
    public class CommandsManagerTests : IDisposable
    {
        /// <summary>
        /// A unique name for each test instance, so no two tests share a database file.
        /// </summary>
        private readonly string mFile = Path.Combine(Path.GetTempPath(), "manager-" + Guid.NewGuid().ToString("N") + ".d2p");
        private readonly DbConnection mDb = new DbConnection();
        private readonly List<UndoableCommandBlock> mPushed = new List<UndoableCommandBlock>();
        /// <summary>
        /// The fakes answer from these dictionaries at call time, so entries a test adds after the
        /// constructor still take effect.
        /// </summary>
        private readonly Dictionary<string, object> mCore = new Dictionary<string, object>();
        private readonly Dictionary<string, object> mProject = new Dictionary<string, object>();
        private readonly ITakeoffInstance mInstance;

        public CommandsManagerTests()
        {
            Assert.True(mDb.CreateDatabase(mFile));
            mCore["OnCommandEvent"] = (Func<object[], object>)(a => { mPushed.Add((UndoableCommandBlock)a[0]); return null; });
            mProject["ActiveDbConnection"] = mDb;
            // The documents panel starts disabled so the canvas test can see the batch enable it
            // again.
            ITakeoffForm form = Fake<ITakeoffForm>.Of(new Dictionary<string, object> { { "DocumentsControl", new Panel { Enabled = false } } });
            mInstance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object>
            {
                { "TakeoffCore", Fake<ITakeoffCore>.Of(mCore) },
                { "ActiveProject", Fake<ITakeoffProject>.Of(mProject) },
                { "TakeoffForm", form },
            });
        }

        public void Dispose()
        {
            mDb.Close();
            File.Delete(mFile);
        }

        [Fact]
        public void LineDrawnOnTheCanvasBecomesAnObjectOfItsItemAndItsGeometryIsStored()
        {
            ILinearTakeoffItem wall = TakeoffEntityFactory.CreateLinearItemEntity("Wall");
            wall.WBS = "W.1";
            ITakeoffObject drawn = null;
            // The entity processor names Wall as the parent of any new entity, and the drawn
            // object takes its name and WBS from it.
            mProject["EntityProcessor"] = Fake<ITakeoffEntityProcessor>.Of(new Dictionary<string, object> { { "GetParentFoNewEntity", wall } });
            // CreateMarkup records the object the handler built and returns a real Markup made
            // from the same arguments.
            mCore["TakeoffInstanceEditor"] = Fake<ITakeoffInstanceEditor>.Of(new Dictionary<string, object>
            {
                { "CurrentSectionHref", "sheet-1.dwf" },
                { "CreateMarkup", (Func<object[], object>)(a => { drawn = (ITakeoffObject)a[0]; return new Markup(drawn, (string)a[1], (int)a[2], (long)a[3]); }) },
            });
            mCore["GeometryProcessor"] = Fake<IGeometryProcessor>.Of();
            // Markup 7 on sheet-1.dwf is a two-point polyline running 12.5 units along the x axis,
            // sent as a create-geometry command.
            TakeoffGeomData line = new TakeoffGeomData { MarkupId = 7, Href = "sheet-1.dwf", Type = eMarkupType.PolyLine, CommandType = (int)MarkupGeomCmdType.Create_Geom_Command };
            line.Points.Add(new[] { 0.0, 0.0 });
            line.Points.Add(new[] { 12.5, 0.0 });
            // The tool data carries the markup's id 7 and reports 12.5 in feet, which becomes the
            // object's Length.
            TakeoffToolData tool = new TakeoffToolData { Id = 7, Type = TakeoffType.LinearType, Unit = UnitOfMeasurement.Feet, Measurement = 12.5 };
            GroupCommandEventArgs canvas = new GroupCommandEventArgs(new[] { new ACommandParam(TakeoffCommandType.CreateCommand, tool, line) }, false, false, true, false);

            new TakeoffCommandsManager(mInstance).ExcuteCommand(CommandIdentifiers.CanvasToolsHandler, new CanvasContext(canvas));

            Assert.IsAssignableFrom<ILinearTakeoffObject>(drawn);
            Assert.Equal(12.5, drawn.GetValue(TakeoffValueType.Length).Value, 9);
            Assert.Equal(new[] { "Wall", "W.1" }, new[] { drawn.Name, drawn.WBS });
            IList<AUndoableCommand> commands = Assert.Single(mPushed).CommandList;
            // A single block holds the entity creation and then the geometry command, in that
            // order.
            Assert.Equal(new[] { typeof(CreateTakeoffEntityCmd), typeof(CreateTakeoffGeomCommand) }, commands.Select(c => c.GetType()));
            // The documents panel is enabled again after the batch.
            Assert.True(mInstance.TakeoffForm.DocumentsControl.Enabled);

            // Only the geometry command is run here, to show that its Execute writes the polyline
            // to the database; GeometryFactory.Build then reads it back by markup id and href.
            commands[1].Execute();
            TakeoffGeomData stored = GeometryFactory.Build(mDb, 7, "sheet-1.dwf", eMarkupType.Unknown);
            Assert.Equal(eMarkupType.PolyLine, stored.Type);
            // The stored points flatten in order to x0, y0, x1, y1.
            Assert.Equal(new[] { 0.0, 0.0, 12.5, 0.0 }, stored.Points.SelectMany(p => p));
        }

        [Fact]
        public void BackoutReplacesTheObjectByOneOfTheSameNameParentAndLabel()
        {
            ILinearTakeoffItem wall = TakeoffEntityFactory.CreateLinearItemEntity("Wall");
            wall.Quantity1.UOM = UnitOfMeasurement.Meters;
            // The old object sits under Wall, whose Quantity1 is in meters, and has one markup on
            // node 5 whose label shows only Quantity1.
            ILinearTakeoffObject old = TakeoffEntityFactory.CreateLinearObjectEntity("Wall north", Guid.NewGuid().ToString());
            old.Parent = wall;
            Markup oldMarkup = new Markup(old, "sheet-1.dwf", 5, 1);
            oldMarkup.LabelData.Style = LabelStyle.Quantity1Only;
            old.MarkupInstanceBrokerList = new List<Markup> { oldMarkup };
            // GetTakeoffEntity answers old only for id 11, so the removed tool data, which names
            // node 5, can reach it only through this row.
            using (var command = mDb.CreateCommand("INSERT INTO InstanceMarkup (EntityId, SectionHref, NodeId) VALUES (11, 'sheet-1.dwf', 5)"))
            {
                command.ExecuteNonQuery();
            }
            ITakeoffObject replacement = null;
            Markup replacementMarkup = null;
            mProject["EntityProcessor"] = Fake<ITakeoffEntityProcessor>.Of(new Dictionary<string, object>
            {
                { "GetTakeoffEntity", (Func<object[], object>)(a => (int)a[0] == 11 ? old : null) },
                // Not asked: the replacement keeps the deleted object's parent.
                { "GetParentFoNewEntity", TakeoffEntityFactory.CreateLinearItemEntity("Other") },
            });
            mCore["TakeoffInstanceEditor"] = Fake<ITakeoffInstanceEditor>.Of(new Dictionary<string, object>
            {
                { "CurrentSectionHref", "sheet-1.dwf" },
                { "CreateMarkup", (Func<object[], object>)(a => { replacement = (ITakeoffObject)a[0]; return replacementMarkup = new Markup(replacement, (string)a[1], (int)a[2], (long)a[3]); }) },
            });
            TakeoffToolData removed = new TakeoffToolData { Id = 5, Type = TakeoffType.LinearType };
            TakeoffToolData redrawn = new TakeoffToolData { Id = 6, Type = TakeoffType.LinearType, Unit = UnitOfMeasurement.Feet, Measurement = 8 };
            // A backout arrives as a pair: the first step names the markup taken away, and the
            // second names the one drawn in its place, with its 8-foot measurement.
            GroupCommandEventArgs canvas = new GroupCommandEventArgs(new[]
            {
                new ACommandParam(TakeoffCommandType.BackoutCommand_1, removed, null),
                new ACommandParam(TakeoffCommandType.BackoutCommand_2, redrawn, null),
            }, false, false, true, false);

            new TakeoffCommandsManager(mInstance).ExcuteCommand(CommandIdentifiers.CanvasToolsHandler, new CanvasContext(canvas));

            IList<AUndoableCommand> commands = Assert.Single(mPushed).CommandList;
            // The deletion of the old object comes before the creation of its replacement, in one
            // undo block.
            Assert.Equal(new[] { typeof(DeleteTakeoffEntityCmd), typeof(CreateTakeoffEntityCmd) }, commands.Select(c => c.GetType()));
            Assert.Equal("Wall north", replacement.Name);
            // Its units follow the carried parent's.
            Assert.Equal(UnitOfMeasurement.Meters, replacement.Quantity1.UOM);
            // The length comes from the redrawn tool data.
            Assert.Equal(8, replacement.GetValue(TakeoffValueType.Length).Value, 9);
            // The label style is carried over from the old markup.
            Assert.Equal(LabelStyle.Quantity1Only, replacementMarkup.LabelData.Style);
        }

        [Fact]
        public void SheetComparedWithThisProjectIsRecordedWithItsDifferencesOnTheSheet()
        {
            // Its contents do not matter; the comparison works from a copy beside it ending in
            // .cmp, which is checked below to be gone.
            string projectFile = Path.Combine(Path.GetTempPath(), "compare-" + Guid.NewGuid().ToString("N") + ".d2p");
            File.WriteAllText(projectFile, "project");
            ISection sheet = Fake<ISection>.Of(new Dictionary<string, object> { { "Href", "sheet-1.dwf" } });
            mProject["FilePath"] = projectFile;
            mProject["LocalFilePath"] = projectFile;
            mProject["DocumentManager"] = Fake<IDocumentManager>.Of(new Dictionary<string, object> { { "ActivatedSection", sheet } });
            List<IComparisonResult> added = new List<IComparisonResult>();
            // Compare is faked to return one addition and one deletion, and GetNameForComparison
            // hands back its second argument unchanged.
            mCore["CompareProcessor"] = Fake<ICompareProcessor>.Of(new Dictionary<string, object>
            {
                { "CanCompare", true },
                { "Compare", (Func<object[], object>)(a => new List<DifferenceItem> { new DifferenceItem(DifferenceType.Addition, 4, 1), new DifferenceItem(DifferenceType.Deletion, 5, 2) }) },
                { "GetNameForComparison", (Func<object[], object>)(a => a[1]) },
                { "AddResult", (Func<object[], object>)(a => { added.Add((IComparisonResult)a[0]); return null; }) },
            });
            mCore["DocumentEventManager"] = new Autodesk.Takeoff.Core.Document.DocumentEventManager();
            mCore["GeometryProcessor"] = Fake<IGeometryProcessor>.Of();
            // The user keeps "this project" and presses OK once the viewer has loaded the copy.
            Timer pressOk = new Timer { Interval = 50 };
            pressOk.Tick += (s, e) =>
            {
                CompareDialog dialog = Application.OpenForms.OfType<CompareDialog>().FirstOrDefault();
                // Polls every 50 ms; while the accept button is missing or disabled, the tick
                // simply waits for the next one.
                if (dialog != null && dialog.AcceptButton != null && ((Button)dialog.AcceptButton).Enabled)
                {
                    pressOk.Stop();
                    ((Button)dialog.AcceptButton).PerformClick();
                }
            };
            pressOk.Start();
            // The timer is disposed even if the command throws, so it cannot outlive the test.
            try
            {
                // Routed by its command string with no context; the call returns only after the
                // timer has pressed OK in the dialog.
                new TakeoffCommandsManager(mInstance).ExcuteCommand("CREATESHEETCOMPARE", null);
            }
            finally
            {
                pressOk.Dispose();
            }

            // Executing the pushed command is what hands the result to AddResult.
            AUndoableCommand create = Assert.Single(Assert.Single(mPushed).CommandList);
            Assert.IsType<CreateSheetComparisonResultCmd>(create);
            create.Execute();
            SheetComparisonResult result = Assert.IsType<SheetComparisonResult>(Assert.Single(added));
            Assert.True(result.IsProjectInternalComparison);
            Assert.Equal("sheet-1.dwf", result.SourceSectionHref);
            // The name starts with the versus text from the resources followed by the project
            // file's name without extension; only that start is checked.
            Assert.StartsWith(Autodesk.Takeoff.Core.Properties.Resources.STR_COMPARE_VERSUS + Path.GetFileNameWithoutExtension(projectFile), result.ComparisonName);
            // Every difference is placed on the sheet that was compared.
            Assert.All(result.Differences.Values, d => Assert.Equal("sheet-1.dwf", d.URI));
            // The copy the viewer compared against is removed again.
            Assert.False(File.Exists(projectFile + ".cmp"));
            File.Delete(projectFile);
        }
    }
}
