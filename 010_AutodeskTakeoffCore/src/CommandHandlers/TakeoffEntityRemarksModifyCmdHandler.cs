/*
 * Checks that the context is a remarks-modify context with an entity list, then wraps the entities
 * and new value in an undoable command and hands it to PushCommand.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class TakeoffEntityRemarksModifyCmdHandler : CmdHandler
    {
        public TakeoffEntityRemarksModifyCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void OnCommand(CmdContext context)
        {
            if (context is TakeoffEntityRemarksModifyContext == false) return;

            TakeoffEntityRemarksModifyContext ctx = context as TakeoffEntityRemarksModifyContext;
            // A null entity list ends the command without pushing anything; an empty list is still
            // pushed.
            if (ctx.Entities==null) return;

            TakeoffEntityRemarksModifyCommand cmd = new TakeoffEntityRemarksModifyCommand(TakeoffInstance, ctx.Entities,ctx.NewValue);
            PushCommand(cmd);
        }
    }
}
