/*
 * Checks the legend properties handler and one of the commands it creates. For each recognised
 * control, the handler turns a toolbar context into an undoable command block sent to the core's
 * OnCommandEvent. The label style command is checked for the order of its calls. It reads the
 * viewer control twice, and only then asks the sheet legend processor to refresh the legend of the
 * viewer's current sheet.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Interop;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    public class LegendPropertiesTests
    {
        // A legend label style or quantity change becomes its undoable command; other controls push nothing.
        [Fact]
        public void LegendPropertyChangesBecomeTheirUndoableCommands()
        {
            // Filled by the fake core's OnCommandEvent with each block the handler pushes.
            List<UndoableCommandBlock> pushed = new List<UndoableCommandBlock>();
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "OnCommandEvent", (Func<object[], object>)(a => { pushed.Add((UndoableCommandBlock)a[0]); return null; }) },
            });
            LegendPropertiesHandler handler = new LegendPropertiesHandler(Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core } }));

            handler.OnCommand(new LegendPropertiesContext(ContextualToolbarControlIdentify.LegendLabelStyle, 0, 2));
            handler.OnCommand(new LegendPropertiesContext(ContextualToolbarControlIdentify.LegendShowQuantities, 1, 0));
            // Item colour is not one of the legend properties this handler turns into a command,
            // so it pushes nothing.
            handler.OnCommand(new LegendPropertiesContext(ContextualToolbarControlIdentify.ItemColor, 1, 0));

            Assert.Equal(2, pushed.Count);
            // Each block holds exactly one command, of the type matching its control.
            Assert.IsType<LegendLabelStyleChangedCommand>(Assert.Single(pushed[0].CommandList));
            Assert.IsType<LegendShowQtyTypeChangedCommand>(Assert.Single(pushed[1].CommandList));
        }

        // The sheet's legend is refreshed once the viewer has the new label style, so it shows labels in that style.
        [Fact]
        public void ALabelStyleChangeRefreshesTheLegendAfterTheViewerHasTheStyle()
        {
            List<string> calls = new List<string>();
            CompositeViewer viewer = new CompositeViewer { CurrentSectionHref = "sheet-1.dwf" };
            // Each read of ViewerControl is logged before the viewer is returned, so the order of
            // calls can be compared.
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "ViewerControl", (Func<object[], object>)(a => { calls.Add("viewer"); return viewer; }) },
                { "SheetLegendProcessor", Fake<ISheetLegendProcessor>.Of(new Dictionary<string, object> { { "ReUpdateSheetLegend", (Func<object[], object>)(a => { calls.Add("legend " + a[0]); return null; }) } }) },
            });
            LegendLabelStyleChangedCommand command = new LegendLabelStyleChangedCommand(Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core } }), 0, 2);

            command.Execute();

            // The legend is refreshed for the viewer's current sheet, and only after both viewer
            // reads.
            Assert.Equal(new[] { "viewer", "viewer", "legend sheet-1.dwf" }, calls);
        }
    }
}
