/*
 * Command that passes copying on to the commands manager, with CopyCmd and a CopyPasteCmdContext
 * built with true.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Core.CommandHandlers;

namespace Autodesk.Takeoff.Core.Commands
{
    class CopyCommand : ACommand
    {
        public CopyCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            // Starts disabled, so code outside this class has to set Enabled.
            base.Enabled = false;
        }

        public override void DoExecute()
        {
            mTakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.CopyCmd,
                new CopyPasteCmdContext(true));
        }
    }
}
