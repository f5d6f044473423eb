/*
 * Wraps a cost-change request for takeoff entities in an undoable TakeoffItemCostModifyCmd and
 * passes it to PushCommand.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class TakeoffItemCostModifyCmdHandler : CmdHandler
    {
        public TakeoffItemCostModifyCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void OnCommand(CmdContext context)
        {
            TakeoffItemCostModifyContext takeoffItemCostModifyContext = context as TakeoffItemCostModifyContext;
            // Nothing is pushed when the context is of another type or carries no entity
            // collection; an empty but non-null collection still produces a command.
            if (takeoffItemCostModifyContext != null && takeoffItemCostModifyContext.TakeoffEntities != null)
            {
                TakeoffItemCostModifyCmd takeoffItemsRedefinedCmd =
                    new TakeoffItemCostModifyCmd(TakeoffInstance, takeoffItemCostModifyContext.TakeoffEntities);
                PushCommand(takeoffItemsRedefinedCmd);
            }
        }
    }
}
