/*
 * Switches the active tool to the circle backout tool by passing its tool token to
 * ChangeActiveTool.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    internal class CircleBackoutCommand :  ACommand
    {
        public CircleBackoutCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void DoExecute()
        {
            TakeoffInstance.TakeoffCore.ChangeActiveTool("TOKEN_TAKEOFFCIRCLEBACKOUT");
        }
    }
}
