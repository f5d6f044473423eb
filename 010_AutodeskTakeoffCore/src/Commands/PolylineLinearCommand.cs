/*
 * Makes the polyline linear takeoff tool, identified by the token TOKEN_TAKEOFFPOLYLINELINEAR, the
 * active tool on each execution; the command has no state of its own.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Events;

namespace Autodesk.Takeoff.Core.Commands
{
    class PolylineLinearCommand : ACommand
    {
        public PolylineLinearCommand(Autodesk.Takeoff.Common.Interfaces.ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {

        }

        public override void DoExecute()
        {
            mTakeoffInstance.TakeoffCore.ChangeActiveTool("TOKEN_TAKEOFFPOLYLINELINEAR");
        }
    }
}
