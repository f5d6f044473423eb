/*
 * Running this command only switches the active tool to the one registered as TOKEN_SEARCHTAKEOFF.
 */
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common;

namespace Autodesk.Takeoff.Core.Commands
{
	class SearchTakeoffCommand : ACommand
	{
		public SearchTakeoffCommand(ITakeoffInstance takeoffInstance)
			: base(takeoffInstance)
		{

		}

		public override void DoExecute()
		{
			TakeoffInstance.TakeoffCore.ChangeActiveTool("TOKEN_SEARCHTAKEOFF");
		}
	}
}
