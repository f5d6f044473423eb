/*
 * Command with no state of its own; on execution it asks the takeoff core to switch the active
 * tool to TOKEN_TAKEOFFPOLYLINEAREA.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands
{
    class PolylineAreaCommand : ACommand
    {
        public PolylineAreaCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void DoExecute()
        {
            base.TakeoffInstance.TakeoffCore.ChangeActiveTool("TOKEN_TAKEOFFPOLYLINEAREA");
        }
    }
}
