namespace Autodesk.Takeoff.Core.Commands
{
    using System.ComponentModel;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;

    /// <summary>
    /// Close comamnds implentation
    /// </summary>
    internal class CloseCommand : ACommand
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="takeoffInstance">takeoff instance</param>
        public CloseCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            // Tag holds a bool, true by default; a false Tag skips the close for one round and
            // then resets to true.
            this.Enabled = false;
            this.Tag = true;
        }

        /// <summary>
        /// Execute close command
        /// </summary>
        public override void DoExecute()
        {
            ACommand command = this.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("LASTCHANCESAVEEXIT");
            if (command != null)
            {
                // The save prompt reports through Cancel on the same args, so the close stops when
                // the user cancels there.
                CancelEventArgs e = new CancelEventArgs();
                command.Tag = e;
                command.Execute();

                if (e.Cancel)
                {
                    return;
                }
            }

            if ((bool)this.Tag)
            {
                this.Enabled = false;
                // After the project closes, undo is disabled because its history belongs to the
                // closed project.
                this.TakeoffInstance.CloseProject();

                // sync "undo" command's state with active project
                ACommand undoCommand = this.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("UNDO");
                if (undoCommand != null)
                {
                    undoCommand.Enabled = false;
                }
            }
            else
            {
                // This section enables the close command to be triggered in the next round if necessary.
                this.Tag = true;
            }
        }
    }
}
