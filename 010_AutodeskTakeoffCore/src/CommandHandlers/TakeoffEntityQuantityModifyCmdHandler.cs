using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
	/// <summary>
	/// Cmdhandler for handling takeoff entity quantity modify command.
	/// </summary>
	public class TakeoffEntityQuantityModifyCmdHandler : CmdHandler
	{
		/// <summary>
		/// Create a new instance.
		/// </summary>
		/// <param name="takeoffInstance">takeoff instance.</param>
		public TakeoffEntityQuantityModifyCmdHandler(ITakeoffInstance takeoffInstance)
			: base(takeoffInstance)
		{
		}

		/// <summary>
		/// Handles command
		/// </summary>
		/// <param name="context">Command context</param>
		public override void OnCommand(CmdContext context)
		{
			// Contexts of any other type are ignored without error.
			TakeoffEntityQuantityModifyContext takeoffItemQuantityCmdContext = context as TakeoffEntityQuantityModifyContext;
			if (takeoffItemQuantityCmdContext != null)
			{
				// A null entity collection is ignored. No command is pushed, so nothing reaches
				// the undo history.
				if (takeoffItemQuantityCmdContext.TakeoffEntities != null)
				{
					// The command is pushed rather than run directly, so the change goes through
					// the handler's command stack.
					TakeoffEntityQuantityModifyCmd takeoffEntityQuantityModifyCmd = new TakeoffEntityQuantityModifyCmd(this.TakeoffInstance, takeoffItemQuantityCmdContext.TakeoffEntities);
					this.PushCommand(takeoffEntityQuantityModifyCmd);
				}
			}
		}
	}
}
