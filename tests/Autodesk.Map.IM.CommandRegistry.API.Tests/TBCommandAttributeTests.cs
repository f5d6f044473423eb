/*
 * Checks the scan that collects the TBCommand-marked methods of a plug-in object. Only marked
 * methods are returned. Each comes with its global name, its local name, its map flag, its GUID
 * and a delegate that calls the method on the same plug-in instance. A marked method whose
 * signature does not fit a command makes the whole scan throw InvalidOperationException instead of
 * being skipped.
 */
using System;
using Autodesk.Map.IM.CommandRegistry.API;
using Xunit;

namespace Autodesk.Map.IM.CommandRegistry.API.Tests
{
    // A plug-in marks its command methods; the registry collects them from the plug-in object.
    public class TBCommandAttributeTests
    {
        public class HelpPlugIn
        {
            /// <summary>
            /// Filled by Help, so the test can see that invoking the collected command reached this
            /// instance with the given arguments.
            /// </summary>
            public object[] Received;

            [TBCommand("TBHELP", "TBHELP_COMMAND_LOCAL", TBCommandFlags.CMD_APPLEVEL, "{B633B81F-0C9B-4a1f-86FE-423E04760B45}", MapCommandFlags.NoUndoMarker, false)]
            public void Help(params object[] args) { Received = args; }

            /// <summary>
            /// Has the same signature as Help but no attribute, so the scan must leave it out;
            /// Assert.Single below depends on that.
            /// </summary>
            public void NotACommand(params object[] args) { }
        }

        public class BadPlugIn
        {
            /// <summary>
            /// Returns int and takes a single string instead of void and params object[], which is
            /// why the scan rejects it.
            /// </summary>
            [TBCommand("TBBAD", "TBBAD_COMMAND_LOCAL", TBCommandFlags.CMD_DOCLEVEL, "{1E60C532-6E92-4af5-ADA5-AE25873DC8F3}")]
            public int Bad(string s) { return 0; }
        }

        [Fact]
        public void CommandMethodsOfAPlugInAreCollectedWithLocalNameAndCallableTarget()
        {
            var plugIn = new HelpPlugIn();

            var commands = TBCommandAttribute.GetCommandMethods(plugIn);

            var command = Assert.Single(commands);
            Assert.Equal("TBHELP", command.GlobalCommandName);
            // The expected local name is not the key passed to the attribute but the text that key
            // yields.
            Assert.Equal("Displays help we presented in a Topobase Client", command.LocalCommandName);
            Assert.True(command.AddCommandToMap);
            Assert.Equal(new Guid("{B633B81F-0C9B-4a1f-86FE-423E04760B45}"), command.TBCommand.GUID);
            // The command delegate forwards "x" as the params array to Help on plugIn.
            command.CommandExecute("x");
            Assert.Equal(new object[] { "x" }, plugIn.Received);
        }

        [Fact]
        public void AMarkedMethodThatIsNoCommandFailsTheScan()
        {
            Assert.Throws<InvalidOperationException>(() => TBCommandAttribute.GetCommandMethods(new BadPlugIn()));
        }
    }
}
