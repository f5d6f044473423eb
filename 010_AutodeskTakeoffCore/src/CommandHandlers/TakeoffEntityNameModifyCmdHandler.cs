using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// used to rename takeoff entity like folder, sheet, group
    /// </summary>
    public class TakeoffEntityNameModifyCmdHandler: CmdHandler
    {

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="takeoffInstance">takeoff instance</param>

        public TakeoffEntityNameModifyCmdHandler(ITakeoffInstance takeoffInstance) : base (takeoffInstance)
       {
		}

        /// <summary>
        /// Rename command
        /// </summary>
        /// <param name="context"></param>
        public override void OnCommand(CmdContext context)
        {
            // push the command
            TakeoffEntityNameModifyContext TakeoffEntityNameContext = context as TakeoffEntityNameModifyContext;
            // Any other context type, or a null entity list, is ignored without pushing a command.
            if (TakeoffEntityNameContext != null && TakeoffEntityNameContext.Entities != null)
            {               
                // Pushing the command rather than executing it directly places the rename on the
                // undo stack.
                TakeoffEntityNameModifyCommand modifyCommand = new TakeoffEntityNameModifyCommand(this.TakeoffInstance, TakeoffEntityNameContext.Entities, TakeoffEntityNameContext.NewName);
                PushCommand(modifyCommand);                
            }
        }

    }
}
