/*
 * Runs the complexity handler on two linear objects, one of which already has the new value, and
 * checks the single command it pushes. Execute changes only the object whose value differs and
 * names only that object in the change notice. Undo gives it back its old value.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.DataModel.Entities;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // Setting the complexity of takeoff objects: one undoable command for the objects whose complexity really changes.
    public class ModifyComplexityTests
    {
        [Fact]
        public void NewComplexityIsSetOnTheObjectsUntilUndone()
        {
            ILinearTakeoffObject changed = TakeoffEntityFactory.CreateLinearObjectEntity("Line 1", Guid.NewGuid().ToString());
            ILinearTakeoffObject same = TakeoffEntityFactory.CreateLinearObjectEntity("Line 2", Guid.NewGuid().ToString());
            // 1 differs from the new value 2.5; the second object already holds 2.5.
            changed.Complexity = 1;
            same.Complexity = 2.5;
            List<object> notices = new List<object>();
            // Keeps the second argument of each notice, which is the event args.
            ITakeoffEventManager events = Fake<ITakeoffEventManager>.Of(new Dictionary<string, object> { { "Notify", (Func<object[], object>)(a => { notices.Add(a[1]); return null; }) } });
            List<UndoableCommandBlock> pushed = new List<UndoableCommandBlock>();
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "TakeoffEventManager", events },
                { "OnCommandEvent", (Func<object[], object>)(a => { pushed.Add(a[0] as UndoableCommandBlock); return null; }) },
            });
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core } });

            new ModifyComplexityCmdHandler(instance).OnCommand(new ModifyComplexityCmdContext(new List<ITakeoffObject> { changed, same }, 2.5));
            AUndoableCommand command = Assert.Single(Assert.Single(pushed).CommandList);
            command.Execute();
            Assert.Equal(2.5, changed.Complexity, 9);
            // Only the object whose value actually changed is named.
            Assert.Equal(new ITakeoffEntity[] { changed }, ((DataChangeEventArgs)Assert.Single(notices)).ChangedEntities);

            command.Undo();
            Assert.Equal(1, changed.Complexity, 9);
            // The object that already held 2.5 still holds it after undo.
            Assert.Equal(2.5, same.Complexity, 9);
        }
    }
}
