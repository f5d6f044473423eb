/*
 * Executing this command makes the takeoff core change its active tool to the one keyed by the
 * string passed to ChangeActiveTool.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;



namespace Autodesk.Takeoff.Core.Commands
{
	class DimensionLineCommand : ACommand 
	{
        public DimensionLineCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void DoExecute()
        {
            base.TakeoffInstance.TakeoffCore.ChangeActiveTool("DIMENSIONLENGTH");
        }


	}
}
