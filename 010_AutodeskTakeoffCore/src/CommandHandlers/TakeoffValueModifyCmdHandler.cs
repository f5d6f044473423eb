/*
 * Wraps a value-modify request in an undoable TakeoffValueModifyCommand and hands it to
 * PushCommand. A context of any other type, or one with no TakeoffEntities dictionary, is dropped
 * with no command created.
 */
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class TakeoffValueModifyCmdHandler : CmdHandler
    {
        public TakeoffValueModifyCmdHandler(ITakeoffInstance takeoffInstance) : base(takeoffInstance) { }

        public override void OnCommand(CmdContext context)
        {
            TakeoffValueModifyContext takeoffValueModifyContext = context as TakeoffValueModifyContext;
            if (takeoffValueModifyContext == null)
                return;

            if (takeoffValueModifyContext.TakeoffEntities == null)
                return;

            // The dictionary is passed as it is; the command's constructor drops entries whose
            // current value is missing or unchanged.
            TakeoffValueModifyCommand command = new TakeoffValueModifyCommand(TakeoffInstance, takeoffValueModifyContext.TakeoffEntities);
            PushCommand(command);
        }
    }
}
