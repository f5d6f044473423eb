using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    class DimensionPolylineCommand : ACommand
    {
        public DimensionPolylineCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        /// <summary>
        /// Method will be called from Execute to carry out command task
        /// </summary>
        public override void DoExecute()
        {
			// Only switches the active viewer tool; the dimensioning itself is handled by that
			// tool.
			this.TakeoffInstance.TakeoffCore.ChangeActiveTool("DIMENSIONPOLYLINE");
        }

    }
}
