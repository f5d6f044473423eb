/*
 * Toggles whether additions are shown in the current sheet comparison. Each execution flips
 * Checked and, when the compare processor holds a result, runs the MODIFYSHEETCOMPAREVISIBLE
 * command with the Addition difference type and the new Checked value as the visible flag.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Properties;

namespace Autodesk.Takeoff.Core.Commands
{
    internal class AdditionsCommand : ACommand
    {
        public AdditionsCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = false;
            Checked = false;
        }

        public override void DoExecute()
        {
            // Checked flips before the result check, so it changes even when no comparison result
            // exists and nothing is sent.
            Checked = !Checked;
            IComparisonResult comparisonResult = TakeoffInstance.TakeoffCore.CompareProcessor.CurrentResult;
            if (comparisonResult != null)
            {
                TakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(
                    "MODIFYSHEETCOMPAREVISIBLE",
                    new ModifyComparisonVisibleCmdContext(comparisonResult, DifferenceType.Addition, Checked));
            }
        }
    }
}
