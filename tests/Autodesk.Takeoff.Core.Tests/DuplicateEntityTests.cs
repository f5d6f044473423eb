/*
 * Runs a duplicate command through Execute, Undo and Redo on a wall item that has an assembly, and
 * checks the order of database calls made on the copied assembly's one component. The instance,
 * core and project are built with Fake, so their unnamed members return defaults, and only the
 * component's calls are recorded.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.DataModel.Entities;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // Duplicating an item with an assembly stores the copy's components; undo deletes their rows, so redo
    // stores them again.
    public class DuplicateEntityTests
    {
        [Fact]
        public void RedoStoresTheCopysComponentsAgainAfterUndoDeletedThem()
        {
            // Each database method on the component appends its verb here, so the list records the
            // order of calls across all three command steps.
            List<string> database = new List<string>();
            // ModifyInDatabase is logged too, so the expected list with no "modify" also requires
            // that this sequence never modifies the component.
            ITakeoffComponent component = Fake<ITakeoffComponent>.Of(new Dictionary<string, object>
            {
                { "StoreInDatabase", (Func<object[], object>)(a => { database.Add("store"); return true; }) },
                { "ModifyInDatabase", (Func<object[], object>)(a => { database.Add("modify"); return false; }) },
                { "DeleteFromDatabase", (Func<object[], object>)(a => { database.Add("delete"); return true; }) },
            });
            ITakeoffAssembly copied = Fake<ITakeoffAssembly>.Of(new Dictionary<string, object> { { "Components", new[] { component } } });
            ILinearTakeoffItem wall = TakeoffEntityFactory.CreateLinearItemEntity("Wall");
            // Clone on the wall's assembly answers with the assembly whose Components hold the
            // recording component, so a copy made by cloning leads the command to that component.
            wall.Assembly = Fake<ITakeoffAssembly>.Of(new Dictionary<string, object> { { "Clone", copied } });
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "TakeoffEventManager", Fake<ITakeoffEventManager>.Of() },
                { "TakeoffEntityDbHelper", Fake<ITakeoffEntityDBHelper>.Of() },
                { "SelectionSet", Fake<ITakeoffSelectionSet>.Of() },
            });
            ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object> { { "EntityProcessor", Fake<ITakeoffEntityProcessor>.Of() } });
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core }, { "ActiveProject", project } });
            TakeoffEntityDuplicateCommand duplicate = new TakeoffEntityDuplicateCommand(instance, wall);

            duplicate.Execute();
            duplicate.Undo();
            duplicate.Redo();

            // Store at Execute, delete at Undo, store again at Redo; a redo that did not store
            // again would leave only two entries.
            Assert.Equal(new[] { "store", "delete", "store" }, database);
        }
    }
}
