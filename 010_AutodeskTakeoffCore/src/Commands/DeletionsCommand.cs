/*
 * Toggles whether deletions from the current sheet comparison are shown. It passes
 * DifferenceType.Deletion and the new checked state to the MODIFYSHEETCOMPAREVISIBLE command, and
 * it starts disabled and unchecked.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Core.Commands
{
    class DeletionsCommand : ACommand
    {
        public DeletionsCommand( ITakeoffInstance takeoffInstance )
            : base(takeoffInstance)
        {
            base.Enabled = false;
            base.Checked = false;
        }

        public override void DoExecute()
        {
            // The checked state flips before the comparison result is read, so it changes even
            // when no result exists and nothing is forwarded.
            base.Checked = !base.Checked;

            IComparisonResult result = base.TakeoffInstance.TakeoffCore.CompareProcessor.CurrentResult;
            if (result != null)
            {
                base.TakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand("MODIFYSHEETCOMPAREVISIBLE",
                    new Core.CommandHandlers.ModifyComparisonVisibleCmdContext(result, DifferenceType.Deletion, base.Checked ));
            }          
        }
    }
}
