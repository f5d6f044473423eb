namespace Autodesk.Takeoff.Core.Commands
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Utilities.Attributes;

    /// <summary>
    /// This class implements the Exit command.
    /// </summary>
    internal class ExitCommand : ACommand
    {
        /// <summary>
        /// Public constructor for Exit command
        /// </summary>
        /// <param name="takeoffInstance">On creation, this is a reference to the takeoff instance owning the command.</param>
        public ExitCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            // Exit is always enabled and only closes the main form, so any close handling on the
            // form still runs.
            this.Enabled = true;
        }

        /// <summary>
        /// Handles the command execution
        /// </summary>
        [DataOperation]
        public override void DoExecute()
        {
            this.TakeoffInstance.TakeoffForm.Form.Close();
        }
    }
}
