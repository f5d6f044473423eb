/*
 * Builds a group holding one linear item and fakes the core's processor, database helper, event
 * manager and selection, so each one records what it is asked to do. The handler is given the item
 * as a model result and pushes a block with one command. Executing that command selects the
 * results. Undoing it removes them from the group, deletes them through the database helper and
 * sends a DeleteEntity notice.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.CommandHandlers.CCPHandler;
using Autodesk.Takeoff.DataModel.Entities;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // Model takeoff results taken to an item: the handler hands the core one undoable command, which selects the results; undoing it deletes them.
    public class ModelTakeoffToItemTests
    {
        [Fact]
        public void ModelResultsAreSelectedAndUndoingDeletesThem()
        {
            ITakeoffGroup group = TakeoffEntityFactory.CreateGroupEntity("Model");
            ILinearTakeoffItem item = TakeoffEntityFactory.CreateLinearItemEntity("Pipe");
            ((TakeoffEntity)group).AppendChild(item);
            // Records each removal, database delete and event name in the order they happen.
            List<string> calls = new List<string>();
            ITakeoffEntityProcessor processor = Fake<ITakeoffEntityProcessor>.Of(new Dictionary<string, object>
            {
                { "GetTakeoffObjects", new List<ITakeoffObject>() },
                { "GetCompnents", new List<ITakeoffComponent>() },
                { "RemoveEntity", (Func<object[], object>)(a => { foreach (ITakeoffEntity e in (IList<ITakeoffEntity>)a[0]) { ((TakeoffEntity)group).RemoveChild(e); calls.Add("remove " + e.Name); } return null; }) },
            });
            // Returns true, as for a delete that succeeded.
            ITakeoffEntityDBHelper db = Fake<ITakeoffEntityDBHelper>.Of(new Dictionary<string, object> { { "Delete", (Func<object[], object>)(a => { calls.Add("delete"); return true; }) } });
            // Stores the first argument of each notice, which is the event's name.
            ITakeoffEventManager events = Fake<ITakeoffEventManager>.Of(new Dictionary<string, object> { { "Notify", (Func<object[], object>)(a => { calls.Add((string)a[0]); return null; }) } });
            List<object> selected = new List<object>();
            // Stores whatever is selected, so the test can check that it is the list that was
            // passed in.
            ITakeoffSelectionSet selection = Fake<ITakeoffSelectionSet>.Of(new Dictionary<string, object> { { "Select", (Func<object[], object>)(a => { selected.Add(a[0]); return null; }) } });
            List<UndoableCommandBlock> pushed = new List<UndoableCommandBlock>();
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "TakeoffEntityDbHelper", db }, { "TakeoffEventManager", events }, { "SelectionSet", selection },
                { "OnCommandEvent", (Func<object[], object>)(a => { pushed.Add(a[0] as UndoableCommandBlock); return null; }) },
            });
            ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object> { { "EntityProcessor", processor } });
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core }, { "ActiveProject", project } });
            IList<ITakeoffEntity> results = new List<ITakeoffEntity> { item };

            new ModelPaletteTakeoffToItemCmdHandler(instance).OnCommand(new ModelTakeoffCmdContext(results));
            AUndoableCommand command = Assert.Single(Assert.Single(pushed).CommandList);
            command.Execute();
            // Assert.Same: the selection receives the results list itself, not a copy.
            Assert.Same(results, Assert.Single(selected));

            command.Undo();
            Assert.Empty(group.Children);
            // Contains checks only that each record is present; their order is not checked.
            Assert.Contains("remove Pipe", calls);
            Assert.Contains("delete", calls);
            Assert.Contains("DeleteEntity", calls);
        }
    }
}
