/*
 * Hands a DbgTakeoffPluginExecuteCommand first a string and then a TakeoffPluginDebug subclass.
 * RecordingPlugin logs every instance its Start is called with.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Plugin.Abstracts;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // The debug plug-in command starts the plug-in it is handed on the running instance; other data starts nothing.
    public class DebugPluginCommandTests
    {
        /// <summary>
        /// Adds to StartedOn the instance passed to each Start call, so the test can count the
        /// calls and check their argument.
        /// </summary>
        private class RecordingPlugin : TakeoffPluginDebug
        {
            public readonly List<ITakeoffInstance> StartedOn = new List<ITakeoffInstance>();
            public override void Start(ITakeoffInstance takeoffInstance) { StartedOn.Add(takeoffInstance); }
        }

        [Fact]
        public void HandedPluginIsStartedOnTheInstance()
        {
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of();
            RecordingPlugin plugin = new RecordingPlugin();
            DbgTakeoffPluginExecuteCommand command = new DbgTakeoffPluginExecuteCommand(instance);

            // A string is not a plug-in, so this call must start nothing.
            command.Execute("not a plug-in");
            command.Execute(plugin);

            // Exactly one start was recorded, and it was on the instance given to the command.
            Assert.Same(instance, Assert.Single(plugin.StartedOn));
        }
    }
}
