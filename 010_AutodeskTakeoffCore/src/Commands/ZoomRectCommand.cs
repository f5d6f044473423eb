/*
 * Switches the core's active tool to the one registered as ZOOMRECT; the zooming happens in that
 * tool, not in this stateless command.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;


namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// ZoomRectCommand class.
    /// </summary>
    class ZoomRectCommand:ACommand
    {
        public ZoomRectCommand(ITakeoffInstance takeoffInstance)
            :base(takeoffInstance)
        {
        }

        public override void DoExecute()
        {
            TakeoffInstance.TakeoffCore.ChangeActiveTool("ZOOMRECT");
        }
    }
}
