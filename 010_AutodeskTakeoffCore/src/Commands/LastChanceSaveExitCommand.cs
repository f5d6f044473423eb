/*
 * Offers a last save when the application exits with a modified project open, and lets the exit go
 * on or be stopped. Yes runs the SAVE command and then the CLOSE command with its Tag set to true.
 * No closes the project unsaved and disables this command and UNDO. Cancel sets Cancel on a
 * CancelEventArgs found in Tag. With no project, or a clean one, it does nothing.
 */
using Autodesk.Takeoff.Common;

using Autodesk.Takeoff.Common.Interfaces;
using System.Windows.Forms;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Core.Commands.Resources;
using System.IO;
using System.ComponentModel;

namespace Autodesk.Takeoff.Core.Commands
{
    class LastChanceSaveExitCommand : ACommand
    {
        public LastChanceSaveExitCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = true;
        }

        public override void DoExecute()
        {
            if (TakeoffInstance.ActiveProject != null &&
                TakeoffInstance.ActiveProject.IsDirty)
            {
                
                string message = Commands.Resources.Commands.STR_LASTCHANCESAVEEXIT_PROMPT;
                message += "\'" + Path.GetFileName(TakeoffInstance.ActiveProject.FilePath) + "\'?";

                DialogResult result = MessageBox.Show(TakeoffInstance.TakeoffForm.Form , message,
                    TakeoffInstance.TakeoffApplication.ApplicationProductName, MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.Yes)
                {
                    ACommand cmdSave = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("SAVE");
                    cmdSave.Execute();
                    ACommand closeCommand = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("CLOSE");
                    // Tag is set before Execute so that CLOSE sees the value during its run.
                    closeCommand.Tag = true;
                    closeCommand.Execute();
                }
                else if (result == DialogResult.No)
                {
                    //The project will be closed and the Undo Command disabled, so that any Dirty flag will not
                    //be set. This is the no-save situation.
                    Enabled = false;

                    TakeoffInstance.CloseProject();

                    ACommand cmdUndo = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("UNDO");
                    // UNDO may not be registered, so it is null-checked before it is disabled.
                    if (cmdUndo != null)
                    {
                        cmdUndo.Enabled = false;
                    }
                }
                else if (result == DialogResult.Cancel)
                {
                    if (Tag != null)
                    {
                        CancelEventArgs arg = Tag as CancelEventArgs;
                        if (arg != null)
                        {
                            arg.Cancel = true;
                        }
                    }
                }
            }
        }
    }
}
