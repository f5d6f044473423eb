using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// ShapeEllipseCommand class.
    /// </summary>
    class ShapeEllipseCommand : ACommand
    {

        /// <summary>
        /// Constructor of the ShapeEllipseCommand class
        /// </summary>
        /// <param name="takeoffInstance">Current Takeoff instance</param>
        public ShapeEllipseCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {

        }


        /// <summary>
        /// Execution of ShapeEllipseCommand
        /// </summary>
        public override void DoExecute()
        {
            // Only switches the active tool to ellipse drawing; no shape is created here.
            TakeoffInstance.TakeoffCore.ChangeActiveTool("SHAPEELLIPSE");
        }
    }
}
