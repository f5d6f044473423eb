/*
 * Runs the real sheet-legend processor against a freshly created project database file and a real
 * composite viewer showing sheet-1. Legend visibility and pending legend rows are inserted
 * straight into the database. Raising Loaded reads them and fills the viewer's legend.
 * Visibility-change events passed through the real takeoff event manager update or remove the
 * item's row. Raising Saving writes the visibility and the pending rows back. The item's three
 * measured lines give known quantities per sheet, so the expected numbers can be checked by hand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Document;
using Autodesk.Takeoff.Core.Events;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.DataModel.Processor;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.UOM;
using Microsoft.Data.Sqlite;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // The sheet legend: the legend state saved with the project (which sheets show it, the rows still to be
    // drawn) is read when the project loads, the sheet on screen gets a row per item with the item's quantity
    // on that sheet, and saving writes the state back for the sheets the project holds.
    public class SheetLegendTests : IDisposable
    {
        /// <summary>
        /// A unique temporary file per test class instance, so tests never share a database.
        /// </summary>
        private readonly string mFile = Path.Combine(Path.GetTempPath(), "legend-" + Guid.NewGuid().ToString("N") + ".d2p");
        private readonly DbConnection mDb = new DbConnection();
        /// <summary>
        /// The sheet shown is sheet-1. Its legend is the one filled in the viewer, and other sheets
        /// only keep pending rows.
        /// </summary>
        private readonly CompositeViewer mViewer = new CompositeViewer { CurrentSectionHref = "sheet-1" };
        private readonly ProjectEventManager mProjectEvents = new ProjectEventManager();
        /// <summary>
        /// The item's database ID is set to 7 in the constructor, which matches the ItemId values
        /// inserted by the tests.
        /// </summary>
        private readonly ILinearTakeoffItem mItem = TakeoffEntityFactory.CreateLinearItemEntity("Baseboard");
        private readonly ITakeoffInstance mInstance;

        public SheetLegendTests()
        {
            // Creating the database sets up the tables the tests insert into and read from.
            Assert.True(mDb.CreateDatabase(mFile));
            mItem.DatabaseID = 7;
            // The item sits under a group attached to a processor's root entity, so it has a
            // parent chain like one in a loaded project.
            ITakeoffGroup trim = TakeoffEntityFactory.CreateGroupEntity("Trim");
            ((TakeoffEntity)trim).AppendChild(mItem);
            ((TakeoffEntity)new TakeoffEntityProcessor(null).RootEntity).AppendChild(trim);
            // The children in order: 10 ft on sheet-1 only, 2.5 ft on sheet-1 and sheet-2, and 100
            // ft on sheet-2 only. That makes 12.5 on sheet-1 and 102.5 on sheet-2. The tests pick
            // children by these positions.
            Measure(10, "sheet-1");
            Measure(2.5, "sheet-1", "sheet-2");
            Measure(100, "sheet-2");
            // Only ID 7 resolves, to the item. GetTakeoffObjects keeps just the objects from the
            // list it is given.
            ITakeoffEntityProcessor processor = Fake<ITakeoffEntityProcessor>.Of(new Dictionary<string, object>
            {
                { "GetTakeoffEntity", (Func<object[], object>)(a => (int)a[0] == 7 ? mItem : null) },
                { "GetTakeoffObjects", (Func<object[], object>)(a => ((IList<ITakeoffEntity>)a[0]).OfType<ITakeoffObject>().ToList()) },
            });
            ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object> { { "ActiveDbConnection", mDb }, { "EntityProcessor", processor } });
            Dictionary<string, object> core = new Dictionary<string, object>
            {
                { "ProjectEventManager", mProjectEvents },
                { "DocumentEventManager", new DocumentEventManager() },
                { "ViewerControl", mViewer },
            };
            mInstance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", Fake<ITakeoffCore>.Of(core) }, { "ActiveProject", project } });
            // Added after the instance exists because both managers take it as an argument.
            core["TakeoffEventManager"] = new TakeoffEventManager(mInstance);
            core["SheetLegendProcessor"] = new SheetLegendProcessor(mViewer, mInstance);
        }

        public void Dispose()
        {
            // Closes the connection before deleting the temporary file it holds open.
            mDb.Close();
            File.Delete(mFile);
        }

        /// <summary>
        /// Each markup gets node ID i+1 for its position in the href list, and the same last
        /// argument, 1.
        /// </summary>
        private void Measure(double length, params string[] hrefs)
        {
            ILinearTakeoffObject line = TakeoffEntityFactory.CreateLinearObjectEntity("Line", Guid.NewGuid().ToString());
            line.Quantity1.Value = length;
            line.Quantity1.UOM = UnitOfMeasurement.Feet;
            line.MarkupInstanceBrokerList = hrefs.Select((h, i) => new Markup(line, h, i + 1, 1)).ToList();
            ((TakeoffEntity)mItem).AppendChild(line);
        }

        // A project saved with the legend shown on sheet-1 and the item's row still to be drawn there.
        private void Execute(params string[] statements)
        {
            // Runs the statements in the order given, disposing each command before the next.
            foreach (string sql in statements)
            {
                using (SqliteCommand command = mDb.CreateCommand(sql))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Reads every row of a query into one string, fields joined by "|", for example
        /// "sheet-1|1", so a whole table can be compared as an array.
        /// </summary>
        private string[] Rows(string sql)
        {
            List<string> rows = new List<string>();
            using (SqliteCommand command = mDb.CreateCommand(sql))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => reader.GetValue(i).ToString())));
                }
            }
            return rows.ToArray();
        }

        [Fact]
        public void LoadedProjectShowsTheSheetsPendingLegendRowsAndSavingKeepsTheState()
        {
            // sheet-3 holds markups but never showed its legend.
            Execute("INSERT INTO LegendVisibility (SectionHref, Visible) VALUES ('sheet-1', 1)",
                "INSERT INTO SheetLegendItem (SectionHref, ItemId, CommandType) VALUES ('sheet-1', 7, 'CREATELEGENDITEM')",
                "INSERT INTO SheetLegendItem (SectionHref, ItemId, CommandType) VALUES ('sheet-3', 7, 'CREATELEGENDITEM')",
                "INSERT INTO InstanceMarkup (EntityId, SectionHref) VALUES (8, 'sheet-3')");

            // Loaded reads the saved state and fills the legend for sheet-1, the sheet shown.
            mProjectEvents.Notify("Loaded", new ProjectEventArgs(mInstance.ActiveProject));

            // The row counts only the item's objects on sheet-1.
            LegendItemData row = Assert.Single(mViewer.LegendItems);
            Assert.Equal(7, row.Id);
            Assert.Equal("Baseboard", row.Name);
            // 10 + 2.5 = 12.5. The 100 ft line is only on sheet-2. The text is trimmed because the
            // formatted quantity may carry padding.
            Assert.Equal("12.5", row.Quantity1.Trim());
            ISheetLegendProcessor legend = mInstance.TakeoffCore.SheetLegendProcessor;
            Assert.True(legend.GetLegendVisibility("sheet-1"));
            // sheet-3 has no LegendVisibility row, so it reads as hidden.
            Assert.False(legend.GetLegendVisibility("sheet-3"));

            mProjectEvents.Notify("Saving", new ProjectCancelEventArgs(mInstance.ActiveProject));

            // sheet-3 is written with 0 after saving. sheet-2 gets no row, since its markups exist
            // only on the in-memory objects.
            Assert.Equal(new[] { "sheet-1|1", "sheet-3|0" }, Rows("SELECT SectionHref, Visible FROM LegendVisibility ORDER BY SectionHref"));
            // sheet-1's rows were drawn; sheet-3's wait for its legend to be shown.
            Assert.Equal(new[] { "sheet-3|7|CREATELEGENDITEM" }, Rows("SELECT SectionHref, ItemId, CommandType FROM SheetLegendItem"));
        }

        [Fact]
        public void HidingAnItemsObjectsOnTheShownSheetUpdatesThenRemovesItsRow()
        {
            // The 10 ft line, only on sheet-1, and the 2.5 ft line, on sheet-1 and sheet-2.
            ITakeoffEntity onlyHere = mItem.Children.First();
            ITakeoffEntity alsoElsewhere = mItem.Children.ElementAt(1);
            Execute("INSERT INTO LegendVisibility (SectionHref, Visible) VALUES ('sheet-1', 1)",
                "INSERT INTO SheetLegendItem (SectionHref, ItemId, CommandType) VALUES ('sheet-1', 7, 'CREATELEGENDITEM')");
            mProjectEvents.Notify("Loaded", new ProjectEventArgs(mInstance.ActiveProject));
            ITakeoffEventManager events = mInstance.TakeoffCore.TakeoffEventManager;

            // The flag is set before the event, so the processor reads the new state when it
            // handles the change. The dictionary argument is left empty, and the changed entities
            // go in the list.
            onlyHere.Visible = false;
            events.Notify("EntitiesVisibilityChanged", new StatesChangedEntitiesArgs(new Dictionary<ITakeoffEntity, bool>(), new List<ITakeoffEntity> { onlyHere }));
            // The item still shows on sheet-1: its row now counts the object left there.
            Assert.Equal("2.5", Assert.Single(mViewer.LegendItems).Quantity1.Trim());

            alsoElsewhere.Visible = false;
            events.Notify("EntitiesVisibilityChanged", new StatesChangedEntitiesArgs(new Dictionary<ITakeoffEntity, bool>(), new List<ITakeoffEntity> { alsoElsewhere }));
            // With neither sheet-1 object visible, the item's row is removed rather than left
            // showing zero.
            Assert.Empty(mViewer.LegendItems);
        }

        [Fact]
        public void AnItemDrawnAgainOnASheetWhoseLegendIsHiddenHasItsRowRefreshedThere()
        {
            // The 2.5 ft line on sheet-1 and sheet-2, and the 100 ft line only on sheet-2.
            ITakeoffEntity both = mItem.Children.ElementAt(1);
            ITakeoffEntity onlyThere = mItem.Children.ElementAt(2);
            // An object not placed on any sheet yet has no markup list.
            ILinearTakeoffObject unplaced = TakeoffEntityFactory.CreateLinearObjectEntity("Line", Guid.NewGuid().ToString());
            // The processor has to handle an object whose markup list is null when its visibility
            // changes.
            unplaced.MarkupInstanceBrokerList = null;
            ((TakeoffEntity)mItem).AppendChild(unplaced);
            // sheet-2's legend is saved as hidden, and sheet-1 stays the sheet shown.
            Execute("INSERT INTO LegendVisibility (SectionHref, Visible) VALUES ('sheet-2', 0)");
            mProjectEvents.Notify("Loaded", new ProjectEventArgs(mInstance.ActiveProject));
            ITakeoffEventManager events = mInstance.TakeoffCore.TakeoffEventManager;

            // The item's last objects on sheet-2 go, then one comes back before that legend is shown.
            both.Visible = onlyThere.Visible = unplaced.Visible = false;
            // Hiding all three leaves the item with no visible object on sheet-2.
            events.Notify("EntitiesVisibilityChanged", new StatesChangedEntitiesArgs(new Dictionary<ITakeoffEntity, bool>(), new List<ITakeoffEntity> { both, onlyThere, unplaced }));
            // The 100 ft line returns, so the item is back on sheet-2 while that legend is still
            // hidden.
            onlyThere.Visible = true;
            events.Notify("EntitiesVisibilityChanged", new StatesChangedEntitiesArgs(new Dictionary<ITakeoffEntity, bool>(), new List<ITakeoffEntity> { onlyThere }));
            mProjectEvents.Notify("Saving", new ProjectCancelEventArgs(mInstance.ActiveProject));

            // sheet-2 ends with a single MODIFYLEGENDITEM row for item 7, not separate rows for
            // the removal and the return.
            Assert.Equal(new[] { "sheet-2|7|MODIFYLEGENDITEM" }, Rows("SELECT SectionHref, ItemId, CommandType FROM SheetLegendItem WHERE SectionHref = 'sheet-2'"));
        }
    }
}
