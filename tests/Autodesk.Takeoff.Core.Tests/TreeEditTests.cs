/*
 * Runs tree edit command handlers against a real TakeoffEntityProcessor and a core made of fakes.
 * The selection fake reads mSelected when asked and treats its last entry as focused. The event
 * manager fake logs each notice name into mEvents. The command stack fake records each block in
 * mPushed and executes its commands at once, so the tree has already changed when OnCommand
 * returns. The constructor links instance, core and project to each other, so handlers and
 * entities reach the same processor whichever way they go. The redefine test also gives the
 * project a real database.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.DataModel.Processor;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // Editing the takeoff tree: dragging the selected entities onto another entity moves them there
    // in one undoable command (a drop that cannot take every selected entity moves none), merging
    // groups hands their items to the focused group, and a new item goes under the focused group.
    public class TreeEditTests
    {
        /// <summary>
        /// Read at call time by the selection fake, so adding to it after construction changes the
        /// selection.
        /// </summary>
        private readonly List<ITakeoffEntity> mSelected = new List<ITakeoffEntity>();
        private readonly List<string> mEvents = new List<string>();
        private readonly List<UndoableCommandBlock> mPushed = new List<UndoableCommandBlock>();
        private readonly ITakeoffInstance mInstance;
        private readonly TakeoffEntityProcessor mProcessor;
        /// <summary>
        /// The project fake is built over this dictionary. Entries added later, such as the
        /// processor and the database, are still seen, which the redefine test relies on.
        /// </summary>
        private readonly Dictionary<string, object> project = new Dictionary<string, object>();

        public TreeEditTests()
        {
            Dictionary<string, object> core = new Dictionary<string, object>
            {
                // The project database finds no drawing properties to carry over to a redefined item's objects.
                { "TakeoffEntityDbHelper", Fake<ITakeoffEntityDBHelper>.Of(new Dictionary<string, object> { { "GetMappableObjectProperties", (Func<object[], object>)(a => new Dictionary<ITakeoffObject, IList<Autodesk.Takeoff.Utilities.Common.InstanceDwfProperty>>()) } }) },
                { "GeometryProcessor", Fake<IGeometryProcessor>.Of() },
                { "TakeoffItemTypeHistory", Fake<Autodesk.Takeoff.Common.Interfaces.Data.ITakeoffItemTypeHistory>.Of() },
                { "TakeoffEventManager", Fake<ITakeoffEventManager>.Of(new Dictionary<string, object> { { "Notify", (Func<object[], object>)(a => { mEvents.Add((string)a[0]); return null; }) } }) },
                { "SelectionSet", Fake<ITakeoffSelectionSet>.Of(new Dictionary<string, object> { { "SelectedEntity", (Func<object[], object>)(a => mSelected.AsReadOnly()) }, { "FocusedEntity", (Func<object[], object>)(a => mSelected[mSelected.Count - 1]) }, { "Focused", (Func<object[], object>)(a => mSelected.Count > 0 ? mSelected[mSelected.Count - 1] : null) } }) },
                // The core's command stack runs each block it is given.
                { "OnCommandEvent", (Func<object[], object>)(a => { UndoableCommandBlock block = (UndoableCommandBlock)a[0]; mPushed.Add(block); foreach (AUndoableCommand c in block.CommandList) { c.Execute(); }; return null; }) },
            };
            mInstance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", Fake<ITakeoffCore>.Of(core) }, { "ActiveProject", Fake<ITakeoffProject>.Of(project) }, { "TakeoffSettings", Fake<ITakeoffSettings>.Of() } });
            // Set after the instance exists, because the instance is built over this core and the
            // two refer to each other.
            core["TakeoffInstance"] = mInstance;
            mProcessor = new TakeoffEntityProcessor(mInstance);
            // The processor needs the instance first, then goes into the project that the instance
            // hands out.
            project["EntityProcessor"] = mProcessor;
        }

        /// <summary>
        /// Creates a group and adds it under the root, asserting that the processor accepted it.
        /// </summary>
        private ITakeoffGroup Group(string name)
        {
            ITakeoffGroup group = TakeoffEntityBuilder.CreateGroup(mInstance, name);
            Assert.True(mProcessor.AddEntity(null, group));
            return group;
        }

        [Fact]
        public void DroppedItemMovesToTheNewGroupAndUndoPutsItBack()
        {
            ITakeoffGroup walls = Group("Walls");
            ITakeoffGroup floors = Group("Floors");
            ITakeoffItem baseboard = TakeoffEntityBuilder.CreateTakeoffItem(mInstance, TakeoffEntityType.Linear, "Baseboard");
            Assert.True(mProcessor.AddEntity(walls, baseboard));
            // The dragged entities are the selection; the context names only the drop target.
            mSelected.Add(baseboard);

            new DragDropEntityCmdHandler(mInstance).OnCommand(new DragDropEntityCmdContext(floors));
            // Already moved when OnCommand returns, because the stack fake ran the block.
            Assert.Same(floors, baseboard.Parent);
            Assert.Contains("MoveEntity", mEvents);

            // Undoing each command of the one pushed block puts the item back under walls.
            foreach (AUndoableCommand c in Assert.Single(mPushed).CommandList) { c.Undo(); }
            Assert.Same(walls, baseboard.Parent);
        }

        [Fact]
        public void DropThatCannotTakeEverySelectedEntityMovesNone()
        {
            ITakeoffGroup walls = Group("Walls");
            ITakeoffItem baseboard = TakeoffEntityBuilder.CreateTakeoffItem(mInstance, TakeoffEntityType.Linear, "Baseboard");
            ITakeoffItem skirting = TakeoffEntityBuilder.CreateTakeoffItem(mInstance, TakeoffEntityType.Linear, "Skirting");
            Assert.True(mProcessor.AddEntity(walls, baseboard));
            Assert.True(mProcessor.AddEntity(walls, skirting));
            // An item takes no group: with the group selected too, the baseboard stays where it is.
            ITakeoffGroup floors = Group("Floors");
            // A mixed selection of one item and one group, dropped onto an item.
            mSelected.Add(baseboard);
            mSelected.Add(floors);

            new DragDropEntityCmdHandler(mInstance).OnCommand(new DragDropEntityCmdContext(skirting));
            // Nothing moved, no notice was raised and no block was pushed, so the handler built no
            // command.
            Assert.Same(walls, baseboard.Parent);
            Assert.Empty(mEvents);
            Assert.Empty(mPushed);
        }
    
        [Fact]
        public void MergedGroupsHandTheirItemsToTheFocusedGroupAndGo()
        {
            ITakeoffGroup walls = Group("Walls");
            ITakeoffGroup floors = Group("Floors");
            ITakeoffItem baseboard = TakeoffEntityBuilder.CreateTakeoffItem(mInstance, TakeoffEntityType.Linear, "Baseboard");
            Assert.True(mProcessor.AddEntity(walls, baseboard));
            // floors is selected last, so it is the focused group that keeps the items, and walls
            // gives up its item and leaves the root.
            mSelected.Add(walls);
            mSelected.Add(floors);

            // The merge takes no context; it works from the selection alone.
            new TakeoffEntityMergeCmdHandler(mInstance).OnCommand(null);
            Assert.Same(floors, baseboard.Parent);
            Assert.DoesNotContain(walls, mProcessor.RootEntity.Children);
            Assert.Contains(floors, mProcessor.RootEntity.Children);
        }
    
        [Fact]
        public void NewItemGoesUnderTheSelectedGroupAndIsOpenedForEditing()
        {
            ITakeoffGroup walls = Group("Walls");
            mSelected.Add(walls);

            new CreateTakeoffItemCmdHandler(mInstance).OnCommand(null);
            // The new item is the only child of walls, and its type starts as Undefined.
            ITakeoffEntity item = Assert.Single(walls.Children);
            Assert.Equal(TakeoffEntityType.Undefined, item.Type);
            // Of the notices starting with Entity there are just these two, with expanded before
            // editing.
            Assert.Equal(new[] { "EntityExpanded", "EntityEditing" }, mEvents.FindAll(e => e.StartsWith("Entity")));
        }

        [Fact]
        public void RedefinedItemIsReplacedByOneOfTheNewTypeUnderTheSameGroup()
        {
            ITakeoffGroup walls = Group("Walls");
            ITakeoffItem baseboard = TakeoffEntityBuilder.CreateTakeoffItem(mInstance, TakeoffEntityType.Linear, "Baseboard");
            Assert.True(mProcessor.AddEntity(walls, baseboard));
            // Only items the project database holds are redefined.
            ITakeoffItem unsaved = TakeoffEntityBuilder.CreateTakeoffItem(mInstance, TakeoffEntityType.Linear, "Skirting");
            Assert.True(mProcessor.AddEntity(walls, unsaved));
            // Unique temp file for the project database.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "redefine-" + Guid.NewGuid().ToString("N") + ".db");
            Autodesk.Takeoff.DbService.DbConnection db = new Autodesk.Takeoff.DbService.DbConnection();
            Assert.True(db.CreateDatabase(file));
            // Set after construction; from here the project fake answers ActiveDbConnection with
            // it.
            project["ActiveDbConnection"] = db;
            // walls and baseboard are stored, but unsaved never is, so it is not redefined.
            Assert.True(walls.StoreInDatabase());
            Assert.True(baseboard.StoreInDatabase());

            // Both items are asked to become Area items.
            new RedefineItemCmdHandler(mInstance).OnCommand(new RedefineItemContext(new List<ITakeoffItem> { baseboard, unsaved }.AsReadOnly(), TakeoffEntityType.Area));

            // Still two children: the redefined baseboard replaced the old one instead of being
            // added beside it, and unsaved stayed.
            Assert.Equal(2, new List<ITakeoffEntity>(walls.Children).Count);
            Assert.Contains(unsaved, walls.Children);
            ITakeoffItem redefined = Assert.IsAssignableFrom<ITakeoffItem>(Assert.Single(walls.Children, c => c != unsaved));
            Assert.Equal("Baseboard", redefined.Name);
            Assert.Equal(TakeoffEntityType.Area, redefined.Type);
            // The new item keeps the old item's database id.
            Assert.Equal(baseboard.DatabaseID, redefined.DatabaseID);
            // The whole redefine went through one block.
            Assert.Single(mPushed);
            // Closed before the delete so the file can be removed.
            db.Close();
            System.IO.File.Delete(file);
        }
    }
}
