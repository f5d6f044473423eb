using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Utilities.Data;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // The callout command turns on the callout tool of the style chosen and, run again without a
    // style, the last one chosen; a number that is no style changes nothing.
    public class CalloutCommandTests
    {
        [Fact]
        public void ChosenCalloutStyleIsTheToolAndIsRemembered()
        {
            List<string> tools = new List<string>();
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object> { { "ChangeActiveTool", (Func<object[], object>)(a => { tools.Add((string)a[0]); return null; }) } });
            MarkupCallout1Command command = new MarkupCallout1Command(Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core } }));
            command.Enabled = true;

            command.Execute();
            command.Execute((int)CalloutStyle.CalloutStyle4);
            command.Execute(12);
            command.Execute();
            Assert.Equal(new[] { "CALLOUT1", "CALLOUT4", "CALLOUT4" }, tools);
        }
    }
}
