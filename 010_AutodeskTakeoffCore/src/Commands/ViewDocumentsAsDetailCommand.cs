/*
 * Switches the document browser to the detail view and makes this command the checked one among
 * the four document view modes by clearing the list, small-thumbnail and large-thumbnail commands.
 * Nothing changes unless the instance, its core and the content browser are all present.
 */
namespace Autodesk.Takeoff.Core.Commands
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Utilities.Types;

    internal class ViewDocumentsAsDetailCommand : ACommand
    {
        public ViewDocumentsAsDetailCommand(ITakeoffInstance takeoffInstance): base(takeoffInstance)
        {
        }

        public override void DoExecute()
        {
            if (TakeoffInstance != null && TakeoffInstance.TakeoffCore != null && TakeoffInstance.TakeoffForm.HContentBrowser != null)
            {
                TakeoffInstance.TakeoffForm.HContentBrowser.SetCurrentView(DocumentViewType.Detail.ToString());
                SetDependentCommandState(false);
                this.Checked = true;
            }
        }

        private void SetDependentCommandState(bool bState)
        {
            // All three identifiers must resolve to commands, because each result is used with no
            // null check.
            ACommand command = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCLIST");
            command.Checked = bState;

            command = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCSMALLTHUMB");
            command.Checked = bState;

            command = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCLARGETHUMB");
            command.Checked = bState;
        }
    }
}
