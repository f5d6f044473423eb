/*
 * Command with no state of its own; on execution it asks the takeoff core to make the TURNTABLE
 * tool active.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands
{
    class TurnTableCommand : ACommand
    {
        public TurnTableCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void DoExecute()
        {
            base.TakeoffInstance.TakeoffCore.ChangeActiveTool("TURNTABLE");
        }
    }
}
