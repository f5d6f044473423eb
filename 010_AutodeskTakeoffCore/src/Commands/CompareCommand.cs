using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;

namespace Autodesk.Takeoff.Core.Commands
{
    class CompareCommand : ACommand
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="takeoffInstance"></param>
        public CompareCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            //Set CompareCommand enabled as false to avoid trigger compare processor.
            //so that user can click View Compare Properties.
            Enabled = false;
            // Starts unchecked as well as disabled.
            Checked = false;
        }

        /// <summary>
        /// Execution
        /// </summary>
        public override void DoExecute()
        {
            // Runs the sheet comparison command by its string id, with no context.
            TakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand("CREATESHEETCOMPARE", null);
        }
    }
}
