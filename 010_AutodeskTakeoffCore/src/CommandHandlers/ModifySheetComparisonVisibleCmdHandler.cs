/*
 * Turns a comparison-visibility request into an undoable command. OnCommand accepts only a
 * ModifyComparisonVisibleCmdContext, copies its comparison result, difference type and visible
 * flag into a ModifyComparisonVisibleCmd, and hands that command to PushCommand.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable.Compare;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    internal class ModifySheetComparisonVisibleCmdHandler : CmdHandler
    {
        public ModifySheetComparisonVisibleCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {

        }

        public override void OnCommand(CmdContext context)
        {
            ModifyComparisonVisibleCmdContext modifyComparisonResultCmdContext = context as ModifyComparisonVisibleCmdContext;
            // Any other context type makes the cast yield null, so the call does nothing and
            // nothing is pushed.
            if (modifyComparisonResultCmdContext != null)
            {
                ModifyComparisonVisibleCmd modifyComparisonResultCmd = new ModifyComparisonVisibleCmd(TakeoffInstance,
                    modifyComparisonResultCmdContext.ComparisonResult, modifyComparisonResultCmdContext.Type, modifyComparisonResultCmdContext.Visible);
                PushCommand(modifyComparisonResultCmd);
            }
        }
    }
}
