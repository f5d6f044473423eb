/*
 * Switches the core's active tool to the one registered as SHAPEPOLYLINE; drawing happens in that
 * tool, and this command keeps no state.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// ShapePolylineCommand class.
    /// </summary>
    class ShapePolylineCommand : ACommand
    {
        public ShapePolylineCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void DoExecute()
        {
            TakeoffInstance.TakeoffCore.ChangeActiveTool("SHAPEPOLYLINE");
        }
    }
}
