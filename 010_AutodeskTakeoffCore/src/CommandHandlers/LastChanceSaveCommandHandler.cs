/*
 * Shows a last-chance dialog after an application error and, if the user agrees, runs the command
 * registered as SAVE. When there is no active project, or the project is read-only or in an
 * unknown state, only an OK error box is shown and no save is offered.
 */
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Utilities.Controls;
using System.Windows.Forms;
using System.Globalization;
using Autodesk.Takeoff.Core.Properties;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    class LastChanceSaveCommandHandler : CmdHandler
    {
        public LastChanceSaveCommandHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {

        }

        public override void OnCommand(CmdContext context)
        {
            string sMsg;

            // Any one of these three conditions ends the handler after the error box.
            if (this.TakeoffInstance.ActiveProject == null || this.TakeoffInstance.ActiveProject.ReadOnly
                 || this.TakeoffInstance.ActiveProject.State == Autodesk.Takeoff.Common.Interfaces.Projects.TakeoffProjectState.Unknown)
            {
                sMsg = string.Format(CultureInfo.CurrentUICulture, Resources.STR_APPLICATION_ERROR, TakeoffInstance.TakeoffApplication.ApplicationProductName);
                System.Windows.Forms.MessageBox.Show(sMsg, TakeoffInstance.TakeoffApplication.ApplicationProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }

            string sSaveMessage = string.Format(CultureInfo.CurrentUICulture, Resources.STR_APPLICATION_ERROR_SAVE, TakeoffInstance.TakeoffApplication.ApplicationProductName);
            // Answering No closes the dialog and returns without saving.
            DialogResult oResult = System.Windows.Forms.MessageBox.Show(sSaveMessage, TakeoffInstance.TakeoffApplication.ApplicationProductName, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Error);
            if (oResult == DialogResult.Yes)
            {
                // The save command is looked up by identifier at call time; if none is registered,
                // a Yes answer does nothing further.
                ACommand cmd = this.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("SAVE");
                if (cmd != null)
                {
                    cmd.Execute();
                }
            }

        }
    }
}
