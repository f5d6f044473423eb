namespace Autodesk.Takeoff.Core.Commands
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Core.CommandHandlers;
    using Autodesk.Takeoff.Utilities.Attributes;

    /// <summary>
    /// This class implements the Cut command.
    /// </summary>
    internal class CutCommand : ACommand
    {
        /// <summary>
        /// Public constructor for Cut command
        /// </summary>
        /// <param name="takeoffInstance">On creation, this is a reference to the takeoff instance owning the command.</param>
        public CutCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            // Cut starts disabled; it is enabled elsewhere once there is something to cut.
            this.Enabled = false;
        }

        /// <summary>
        /// Handles the command execution
        /// </summary>
        [DataOperation]
        public override void DoExecute()
        {
            // The true flag makes the shared copy/paste context act as a cut rather than a copy.
            this.mTakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.CutCmd, new CopyPasteCmdContext(true));
        }
    }
}
