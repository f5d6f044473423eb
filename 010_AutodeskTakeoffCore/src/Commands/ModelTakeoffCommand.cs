/*
 * Activates the model takeoff tool only when the activated document section is a model section.
 * For any other section type it shows a warning message box instead and leaves the active tool
 * unchanged.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands
{
    internal class ModelTakeoffCommand : ACommand
    {
        public ModelTakeoffCommand(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {
        }

        [DataOperation]
        public override void DoExecute()
        {
            //Show warning message if modeltakeoff is not supported in this document type
            if (TakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.SectionType == SectionType.Model)
            {
                TakeoffInstance.TakeoffCore.ChangeActiveTool("MODELTAKEOFFTOOL");
            }
            else
            {
                // The message box is modal, so execution waits here until the user dismisses it.
                System.Windows.Forms.MessageBox.Show(Properties.Resources.STR_MODELTAKEOFF_WARNING);
            }
        }
    }
}
