using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    public class LegendPropertiesTests
    {
        // A legend label style or quantity change becomes its undoable command; other controls push nothing.
        [Fact]
        public void LegendPropertyChangesBecomeTheirUndoableCommands()
        {
            List<UndoableCommandBlock> pushed = new List<UndoableCommandBlock>();
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "OnCommandEvent", (Func<object[], object>)(a => { pushed.Add((UndoableCommandBlock)a[0]); return null; }) },
            });
            LegendPropertiesHandler handler = new LegendPropertiesHandler(Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core } }));

            handler.OnCommand(new LegendPropertiesContext(ContextualToolbarControlIdentify.LegendLabelStyle, 0, 2));
            handler.OnCommand(new LegendPropertiesContext(ContextualToolbarControlIdentify.LegendShowQuantities, 1, 0));
            handler.OnCommand(new LegendPropertiesContext(ContextualToolbarControlIdentify.ItemColor, 1, 0));

            Assert.Equal(2, pushed.Count);
            Assert.IsType<LegendLabelStyleChangedCommand>(Assert.Single(pushed[0].CommandList));
            Assert.IsType<LegendShowQtyTypeChangedCommand>(Assert.Single(pushed[1].CommandList));
        }
    }
}
