/*
 * Checks the select-objects command. The selected object's item starts hidden. The handler runs
 * the entity-visibility command through the commands manager, which here is wired straight to a
 * real visibility handler, and then selects the objects of that item. The core, instance,
 * selection set and commands manager are fakes built from dictionaries keyed by member name, and
 * their callbacks record what the handlers do for the assertions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.DataModel.Entities;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // Select objects of an item: the item (of the selected object) is made visible through the visibility command, and its objects are selected.
    public class SelectObjectsTests
    {
        [Fact]
        public void ObjectsOfTheSelectedObjectsItemAreShownAndSelected()
        {
            // One item holding two objects. The handler is expected to select both objects, even
            // though only the first is in the selection set.
            ILinearTakeoffItem item = TakeoffEntityFactory.CreateLinearItemEntity("Pipe");
            ILinearTakeoffObject first = TakeoffEntityFactory.CreateLinearObjectEntity("Line 1", Guid.NewGuid().ToString());
            ILinearTakeoffObject second = TakeoffEntityFactory.CreateLinearObjectEntity("Line 2", Guid.NewGuid().ToString());
            ((TakeoffEntity)item).AppendChild(first);
            ((TakeoffEntity)item).AppendChild(second);
            // The item starts hidden, so selecting its objects has to go through the visibility
            // command first.
            item.Visible = false;
            List<object> selected = new List<object>();
            // Only the first object is selected. Each call to Select records its first argument,
            // so the assertion can check which objects were passed.
            ITakeoffSelectionSet selection = Fake<ITakeoffSelectionSet>.Of(new Dictionary<string, object>
            {
                { "SelectedEntity", new ReadOnlyCollection<ITakeoffEntity>(new ITakeoffEntity[] { first }) },
                { "Select", (Func<object[], object>)(a => { selected.Add(a[0]); return null; }) },
            });
            // Collects each undo block the core is asked to push, cast from the first argument of
            // OnCommandEvent.
            List<UndoableCommandBlock> pushed = new List<UndoableCommandBlock>();
            Dictionary<string, object> coreAnswers = new Dictionary<string, object>
            {
                { "SelectionSet", selection },
                { "OnCommandEvent", (Func<object[], object>)(a => { pushed.Add(a[0] as UndoableCommandBlock); return null; }) },
            };
            ITakeoffCore core = Fake<ITakeoffCore>.Of(coreAnswers);
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core } });
            List<string> run = new List<string>();
            TakeoffEntityVisibleCmdHandler visibility = new TakeoffEntityVisibleCmdHandler(instance);
            // Added to the core's dictionary after the core fake exists. The callback needs the
            // visibility handler, and that handler needs the instance built on the core. Running a
            // command records its identifier and passes the context straight to the real
            // visibility handler.
            coreAnswers["TakeoffCommandsManager"] = Fake<ITakeoffCommandsManager>.Of(new Dictionary<string, object>
            {
                { "ExcuteCommand", (Func<object[], object>)(a => { run.Add((string)a[0]); visibility.OnCommand((CmdContext)a[1]); return null; }) },
            });

            // The context is null, so the handler has to take its input from the selection set's
            // SelectedEntity rather than from the context.
            new SelectObjectCmdHandler(instance).OnCommand(null);

            // Exactly one command runs, and it is the visibility change; the selection itself goes
            // through no command.
            Assert.Equal(new[] { CommandIdentifiers.EntityVisibleChangedCmd }, run);
            // The visibility handler pushes exactly one undo block, and that block holds a single
            // visibility command.
            Assert.IsType<TakeoffEntityVisibleCommand>(Assert.Single(Assert.Single(pushed).CommandList));
            // Select is called once with both of the item's objects, in their child order, not
            // just the one that was selected.
            Assert.Equal(new ITakeoffEntity[] { first, second }, (IEnumerable<ITakeoffEntity>)Assert.Single(selected));
        }
    }
}
