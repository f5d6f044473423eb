/*
 * Makes the freehand shape tool, named SHAPEFREEHAND, the active tool each time the command
 * executes.
 */
using Autodesk.Takeoff.Common;

namespace Autodesk.Takeoff.Core.Commands
{
    class ShapeFreehandCommand : ACommand
    {
        public ShapeFreehandCommand(Autodesk.Takeoff.Common.Interfaces.ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {

        }

        public override void DoExecute()
        {
            mTakeoffInstance.TakeoffCore.ChangeActiveTool("SHAPEFREEHAND");
        }
    }
}
