/*
 * Builds a working TakeoffEventManager over an instance and core answered from dictionaries. The
 * filter command handler runs once, and the core's OnCommandEvent entry keeps the block it is
 * given. That block's one command is then executed and undone by hand, and each SheetOnly value
 * the manager announces is recorded.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Events;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // Switching the workbook between the current sheet and all sheets is one undoable command announced to the workbook's listeners.
    public class WorkbookFilterTests
    {
        [Fact]
        public void SheetOnlyFilterIsAnnouncedAndUndoAnnouncesAllSheets()
        {
            // Collects each block the handler hands to the core; the test needs exactly one.
            List<UndoableCommandBlock> pushed = new List<UndoableCommandBlock>();
            Dictionary<string, object> coreAnswers = new Dictionary<string, object>
            {
                { "OnCommandEvent", (Func<object[], object>)(a => { pushed.Add(a[0] as UndoableCommandBlock); return null; }) },
            };
            ITakeoffCore core = Fake<ITakeoffCore>.Of(coreAnswers);
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core } });
            TakeoffEventManager events = new TakeoffEventManager(instance);
            // Added after the core exists because the manager needs the instance, which needs the
            // core: core, instance and manager refer to each other. The entry goes into the same
            // dictionary the core was made from.
            coreAnswers["TakeoffEventManager"] = events;
            List<bool> announced = new List<bool>();
            events.WorkbookFilterChanged += (s, e) => announced.Add(e.SheetOnly);

            // OnCommand only pushes the block here, since the core's answer just records it;
            // nothing is announced until Execute below.
            new WorkbookFilterChangedCmdHandler(instance).OnCommand(new WorkbookFilterChangedContext(true));
            // The nested Single calls require exactly one pushed block holding exactly one
            // command.
            AUndoableCommand command = Assert.Single(Assert.Single(pushed).CommandList);
            command.Execute();
            command.Undo();

            // Execute announces the requested sheet-only filter (true); Undo announces the
            // all-sheets filter (false), in that order.
            Assert.Equal(new[] { true, false }, announced);
        }
    }
}
