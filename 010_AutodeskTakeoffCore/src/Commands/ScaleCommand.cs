/*
 * Opens the content browser's properties view for the active project's focused document element,
 * falling back to the activated section when nothing is focused. Nothing runs if the instance, its
 * core or the content browser is null.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Core.Commands
{
	/// <summary>
	/// This is the scale command that triggered when a command button is clicked.
	/// </summary>
	internal class ScaleCommand : ACommand
	{
		public ScaleCommand(ITakeoffInstance takeoffInstance)
			: base(takeoffInstance)
		{
			// Enabled is cleared at construction, and this class never sets it back to true.
			Enabled = false;
		}

		public override void DoExecute()
		{
			if (TakeoffInstance != null && TakeoffInstance.TakeoffCore != null)
			{
				IHContentBrowser hContentBrowser = TakeoffInstance.TakeoffForm.HContentBrowser;
				if (hContentBrowser != null)
				{
					IDocumentElement document = TakeoffInstance.ActiveProject.DocumentManager.FocusedElement;
					if (document == null)
					document = TakeoffInstance.ActiveProject.DocumentManager.ActivatedSection;
					hContentBrowser.ShowProperties(document, 1);
				}
			}
		}
	}
}
