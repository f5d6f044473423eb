/*
 * Executing this command switches the takeoff core's active tool to the one keyed by the string
 * passed to ChangeActiveTool.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
	class CustomScaleCommand : ACommand
	{
		#region Constructors

		public CustomScaleCommand( ITakeoffInstance takeoffInstance ) : base( takeoffInstance ) {}

		#endregion

		#region Overrides

		public override void DoExecute()
		{
			TakeoffInstance.TakeoffCore.ChangeActiveTool("CUSTOMSCALE");
		}

		#endregion
	}
}
