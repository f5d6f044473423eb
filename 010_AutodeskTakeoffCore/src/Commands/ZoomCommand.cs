/*
 * Command with no state of its own; on execution it asks the takeoff core to make the ZOOM tool
 * active.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands
{
    class ZoomCommand : ACommand
    {
        public ZoomCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void DoExecute()
        {
            base.TakeoffInstance.TakeoffCore.ChangeActiveTool("ZOOM");
        }
    }
}
