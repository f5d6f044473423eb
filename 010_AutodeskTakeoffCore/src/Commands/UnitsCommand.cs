/*
 * Defines a command, disabled on construction, that opens the content browser's properties for the
 * current document element.
 */
using Autodesk.Takeoff.Common;
using DevExpress.XtraEditors;
using Autodesk.Takeoff.DataModel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Autodesk.Takeoff.Core;
using DevExpress.XtraTreeList;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Core.Commands
{
	class UnitsCommand : ACommand
	{
		public UnitsCommand(ITakeoffInstance takeoffInstance)
			: base(takeoffInstance)
		{
			//Unit Conversion is not available
			this.Enabled = false;
			return;
		}

		public override void DoExecute()
		{
			if ((TakeoffInstance != null) &&
				(TakeoffInstance.TakeoffCore != null))
			{
				IHContentBrowser browser = TakeoffInstance.TakeoffForm.HContentBrowser;
				if (browser != null)
				{
					// Falls back to the activated section when nothing has focus, so the browser
					// gets the focused element if there is one, and otherwise the section.
					IDocumentElement element = TakeoffInstance.ActiveProject.DocumentManager.FocusedElement;
					if (element == null)
					{
						element = TakeoffInstance.ActiveProject.DocumentManager.ActivatedSection;
					}
					browser.ShowProperties(element, 1);
				}
			}
			return;
		}
	}
}
