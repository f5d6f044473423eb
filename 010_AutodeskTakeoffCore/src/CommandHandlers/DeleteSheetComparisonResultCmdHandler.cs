/*
 * Turns a delete-comparison request into an undoable command that removes the given sheet
 * comparison result.
 */
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable.Compare;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    class DeleteSheetComparisonResultCmdHandler : CmdHandler
    {
        public DeleteSheetComparisonResultCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {

        }

        public override void OnCommand(CmdContext context)
        {
            // Any context that is not a DeleteComparisonCmdContext is ignored, and no command is
            // pushed.
            DeleteComparisonCmdContext cmdContext = context as DeleteComparisonCmdContext;

            if (cmdContext != null)
            {
                DeleteSheetComparisonResultCmd cmd = new DeleteSheetComparisonResultCmd(TakeoffInstance, cmdContext.ComparisonResult);
                PushCommand(cmd);
            }

        }
    }
}
