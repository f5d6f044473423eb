/*
 * Starts model takeoff by running the command registered as ModelTakeoffCmd through the command
 * manager. The command starts disabled, and it returns without doing anything if the instance or
 * its core is missing.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities.Diagnostics;


namespace Autodesk.Takeoff.Core.Commands
{
    class TakeoffModelCommand : ACommand
    {
        /// <summary>
        /// TakeoffModelCommand constructor
        /// </summary>
        /// <param name="takeoffInstance"></param>
        public TakeoffModelCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = false;
        }

        /// <summary>
        /// Start the ModelTakeoff dialog
        /// </summary>
        [DataOperation]
        public override void DoExecute()
        {
            //check if TakeoffInstance is valid  
            if (TakeoffInstance == null ||
                TakeoffInstance.TakeoffCore == null)
            {
                return;
            }

            // The context is null, so the ModelTakeoffCmd handler receives no extra data.
            TakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.ModelTakeoffCmd, null);
         }

    }
}
