/*
 * Opens a modal dialog, owned by the main takeoff form, that shows properties of the compare
 * processor's current comparison result for the active project.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;

using Autodesk.Takeoff.Core.Compare.UI;

namespace Autodesk.Takeoff.Core.Commands
{
    class ComparePropertiesCommand : ACommand
    {
        /// <summary>
        /// class constructor
        /// </summary>
        /// <param name="takeoffInstance"></param>
        public ComparePropertiesCommand(ITakeoffInstance takeoffInstance)
            :base(takeoffInstance)
        {
            // Enabled from construction, unlike the compare, delete and report commands that start
            // disabled.
            Enabled = true;
        }

        /// <summary>
        /// Execution
        /// </summary>
        public override void DoExecute()
        {
            IComparisonResult result = TakeoffInstance.TakeoffCore.CompareProcessor.CurrentResult;
            // With no current result the dialog is never created.
            if (result == null)
                return;

            ComparePropertiesDlg dlg = new ComparePropertiesDlg(TakeoffInstance.ActiveProject, result);
            dlg.ShowDialog(TakeoffInstance.TakeoffForm.Form);
        }
    }
}
