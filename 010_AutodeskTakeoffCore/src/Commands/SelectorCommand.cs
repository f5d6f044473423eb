/*
 * Switches the active tool to the one registered as SELECT; the command starts disabled.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.Commands
{
    class SelectorCommand : ACommand
    {
        public SelectorCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = false;
        }

        public override void DoExecute()
        {
            TakeoffInstance.TakeoffCore.ChangeActiveTool("SELECT");
        }

    }
}
