using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
	/// <summary>
	/// CMdhandler for handling the takeoff item time modify command.
	/// </summary>
	public class TakeoffItemTimeModifyCmdHandler : CmdHandler
	{
		/// <summary>
		/// Create a new instance.
		/// </summary>
		/// <param name="takeoffInstance">takoffInstance</param>
		public TakeoffItemTimeModifyCmdHandler(ITakeoffInstance takeoffInstance)
			: base(takeoffInstance)
		{
		}

		/// <summary>
		/// Handles command
		/// </summary>
		/// <param name="context">Command context</param>
		public override void OnCommand(CmdContext context)
		{
			// A context of another type, or one with a null item list, is ignored and no command
			// is pushed.
			TakeoffItemTimeModifyContext takeoffItemModifyContext = context as TakeoffItemTimeModifyContext;
			if (takeoffItemModifyContext != null)
			{
				if (takeoffItemModifyContext.TakeoffItems != null)
				{
					TakeoffItemTimeModifyCmd takeoffItemTimeModifyCmd = new TakeoffItemTimeModifyCmd(this.TakeoffInstance, takeoffItemModifyContext.TakeoffItems);
					this.PushCommand(takeoffItemTimeModifyCmd);
				}
			}
		}
	}
}
