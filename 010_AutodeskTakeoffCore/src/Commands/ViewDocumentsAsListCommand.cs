/*
 * Switches the content browser to list view, marks this command checked and unchecks the detail
 * and both thumbnail view commands, so one document view is checked at a time.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.Types;

namespace Autodesk.Takeoff.Core.Commands
{
	class ViewDocumentsAsListCommand : ACommand
	{
		public ViewDocumentsAsListCommand(ITakeoffInstance takeoffInstance)
			: base(takeoffInstance)
		{
		}

		public override void DoExecute()
		{
            // Nothing happens if the instance, the core or the content browser is missing.
            if ((TakeoffInstance != null) && (TakeoffInstance.TakeoffCore != null) && (TakeoffInstance.TakeoffForm.HContentBrowser != null))
			{
				this.TakeoffInstance.TakeoffForm.HContentBrowser.SetCurrentView(DocumentViewType.List.ToString());

				this.SetDependentCommandState(false);
				this.Checked = true;
			}
		}

		private void SetDependentCommandState(bool bState)
		{
            // Called with false from DoExecute, clearing the check on the three sibling view
            // commands.
            Autodesk.Takeoff.Common.ACommand cmd = this.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCDETAIL");
			cmd.Checked = bState;

            cmd = this.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCSMALLTHUMB");
			cmd.Checked = bState;

            cmd = this.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCLARGETHUMB");
			cmd.Checked = bState;
		}
	}
}
