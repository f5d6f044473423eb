/*
 * Executing this command switches the takeoff core's active tool to the one keyed by the token
 * string passed to ChangeActiveTool.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    class CircleLinearCommand : ACommand
    {
        public CircleLinearCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {

        }
        public override void DoExecute()
        {
            base.TakeoffInstance.TakeoffCore.ChangeActiveTool("TOKEN_TAKEOFFCIRCLELINEAR");
        }
    }
}
